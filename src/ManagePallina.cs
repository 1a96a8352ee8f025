/*
 * Drives one ball that orbits a central object and switches between a blue and an orange colour
 * state when the player taps. Start loads the shared save, picks the ball's starting tag, sprite
 * and trail colour in CambiaColore from counters kept in Salvataggio.control, then at once inverts
 * that choice with CambioColoreCheck. Each frame, Update reads the first touch and toggles the
 * colour state when a tap lands on the "Quad" collider while the game is not paused. It then moves
 * the ball straight down until y reaches 5, and after that shrinks it while ManageMovimento orbits
 * it around "Nucleo" and pulls it to radius. The colour state is held in the GameObject tag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ManagePallina : MonoBehaviour {

	public bool controllaSpostamento;
    public GameObject target;
    public float speed;
    public Vector3 desiredPosition;
    public float radius;
    public float speedRadius;
    /// <summary>
    /// Sign multiplier on the orbit angle in ManageMovimento, 1 or -1. Start sets it to 1, and
    /// CambiaColore may change it from timerGenerale.
    /// </summary>
    public int randomDirection;
    /// <summary>
    /// Start multiplies z by randomDirection while it is still 1, so the sense of the orbit comes
    /// only from the angle sign in ManageMovimento.
    /// </summary>
    private Vector3 asseZ = new Vector3(0, 0, 1);
    /// <summary>
    /// False while the ball descends in ManagePosizionamento. Once true it stays true, and Update
    /// switches to shrinking and orbiting.
    /// </summary>
    public bool posizionamentoEAvvicinamento;
    public SpriteRenderer mySprite;
    public int randomSpriteInsidePack;
    /// <summary>
    /// Index 0 is the sprite paired with the Blu tags and index 1 the sprite paired with the
    /// Arancione tags.
    /// </summary>
    public Sprite[] otherSprite;
    public int myIndex;
    /// <summary>
    /// Guard for the chained if blocks in both toggles. It becomes 1 after the first swap, so the
    /// opposite block further down cannot swap straight back in the same call; it is reset to 0 at
    /// the end.
    /// </summary>
    public int limitaSwitchColore;
    public TrailRenderer myTrail;
    /// <summary>
    /// Two entries per pack: pack N uses index 2(N-1) for Blu and 2(N-1)+1 for Arancione, so Blu3
    /// uses 4 and Arancione3 uses 5. Ten entries cover packs 1 to 5.
    /// </summary>
    public Color[] colorOfTrail;
    /// <summary>
    /// Set true at the end of Start and cleared by the first toggle that runs in Update.
    /// </summary>
    public bool checkTouch;
    /// <summary>
    /// Result of the last tap's raycast; it keeps its value between taps.
    /// </summary>
    public bool isTouchableArea;

    void Start () {

        // The save is loaded before the cerchioPack1 check below and before CambiaColore reads
        // coloreSpawn, indicePallina and timerGenerale.
        Salvataggio.control.Load();

        limitaSwitchColore = 0;
        target = GameObject.Find("Nucleo");
        randomDirection = 1;
        if (randomDirection == 0) {
            randomDirection = 1;
        }
        asseZ.z = asseZ.z * randomDirection;
        posizionamentoEAvvicinamento = false;

        // A cerchioPack1 of 0 becomes 2, the value CambiaColore tests to select a pack's tags, and
        // is saved that way.
        if (Salvataggio.control.cerchioPack1 == 0) {
            Salvataggio.control.cerchioPack1 = 2;
            Salvataggio.control.Save();
        }

        // Order matters. CambiaColore sets tag, sprite and trail and picks the direction from that
        // tag, then CambioColoreCheck swaps to the other colour. A ball assigned Arancione2
        // therefore starts as Blu2 but keeps the direction chosen for Arancione2.
        CambiaColore();

        CambioColoreCheck();

        checkTouch = true;
    }

    void Update() {

        // Only the first touch counts. Each tap that begins sets isTouchableArea: true on the
        // "Quad" collider, false on any other collider or on none.
        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began) {
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                Debug.Log("Ray origin: " + ray.origin);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit)) {
                    Debug.Log("Ray Catsed");
                    if (hit.collider != null) {
                        if (hit.collider.name == "Quad") {
                            Debug.Log("Name Collider Touched: " + hit.collider.name);
                            isTouchableArea = true;
                        } else {
                            isTouchableArea = false;
                        }
                    }
                } else {
                    isTouchableArea = false;
                }
            }
        }

        // While checkTouch is true this condition holds every frame. The first toggle therefore
        // runs on the first frame isTouchableArea is true and the game is not paused, with or
        // without a new tap in that frame.
        if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || checkTouch) {

            // The toggle runs only while Salvataggio.control.pausaAttiva is 0.
            if (isTouchableArea && Salvataggio.control.pausaAttiva == 0) {

                // Each block below swaps one Arancione tag to its Blu counterpart or back, with
                // the same sprite and trail mapping as CambioColoreCheck. A tag outside these ten
                // passes through unchanged.
                if (gameObject.tag == "Arancione" && limitaSwitchColore == 0) {
                    mySprite.sprite = otherSprite[0];
                    limitaSwitchColore++;
                    gameObject.tag = "Blu";
                    myTrail.startColor = colorOfTrail[0];
                    myTrail.endColor = colorOfTrail[0];
                }

                if (gameObject.tag == "Arancione2" && limitaSwitchColore == 0) {
                    mySprite.sprite = otherSprite[0];
                    limitaSwitchColore++;
                    gameObject.tag = "Blu2";
                    myTrail.startColor = colorOfTrail[2];
                    myTrail.endColor = colorOfTrail[2];
                }

                if (gameObject.tag == "Arancione3" && limitaSwitchColore == 0) {
                    mySprite.sprite = otherSprite[0];
                    limitaSwitchColore++;
                    gameObject.tag = "Blu3";
                    myTrail.startColor = colorOfTrail[4];
                    myTrail.endColor = colorOfTrail[4];
                }

                if (gameObject.tag == "Arancione4" && limitaSwitchColore == 0) {
                    mySprite.sprite = otherSprite[0];
                    limitaSwitchColore++;
                    gameObject.tag = "Blu4";
                    myTrail.startColor = colorOfTrail[6];
                    myTrail.endColor = colorOfTrail[6];
                }

                if (gameObject.tag == "Arancione5" && limitaSwitchColore == 0) {
                    mySprite.sprite = otherSprite[0];
                    limitaSwitchColore++;
                    gameObject.tag = "Blu5";
                    myTrail.startColor = colorOfTrail[8];
                    myTrail.endColor = colorOfTrail[8];
                }


                if (gameObject.tag == "Blu" && limitaSwitchColore == 0) {
                    mySprite.sprite = otherSprite[1];
                    limitaSwitchColore++;
                    gameObject.tag = "Arancione";
                    myTrail.startColor = colorOfTrail[1];
                    myTrail.endColor = colorOfTrail[1];
                }

                if (gameObject.tag == "Blu2" && limitaSwitchColore == 0) {
                    mySprite.sprite = otherSprite[1];
                    limitaSwitchColore++;
                    gameObject.tag = "Arancione2";
                    myTrail.startColor = colorOfTrail[3];
                    myTrail.endColor = colorOfTrail[3];
                }

                if (gameObject.tag == "Blu3" && limitaSwitchColore == 0) {
                    mySprite.sprite = otherSprite[1];
                    limitaSwitchColore++;
                    gameObject.tag = "Arancione3";
                    myTrail.startColor = colorOfTrail[5];
                    myTrail.endColor = colorOfTrail[5];
                }

                if (gameObject.tag == "Blu4" && limitaSwitchColore == 0) {
                    mySprite.sprite = otherSprite[1];
                    limitaSwitchColore++;
                    gameObject.tag = "Arancione4";
                    myTrail.startColor = colorOfTrail[7];
                    myTrail.endColor = colorOfTrail[7];
                }

                if (gameObject.tag == "Blu5" && limitaSwitchColore == 0) {
                    mySprite.sprite = otherSprite[1];
                    limitaSwitchColore++;
                    gameObject.tag = "Arancione5";
                    myTrail.startColor = colorOfTrail[9];
                    myTrail.endColor = colorOfTrail[9];
                }

                limitaSwitchColore = 0;
                Debug.Log("Cambio Colore");
                checkTouch = false;
            }
        }

        // On the frame ManagePosizionamento sets the flag, the next block also runs, so orbiting
        // starts in that same frame.
        if (!posizionamentoEAvvicinamento) {
            ManagePosizionamento();
        }

        if (posizionamentoEAvvicinamento) {
            // Scale shrinks by 0.07 per second on x and y and by 1 per second on z. Over 10
            // seconds, x and y drop by 0.7.
            gameObject.transform.localScale -= new Vector3(0.07f * Time.deltaTime, 0.07f * Time.deltaTime, 1 * Time.deltaTime);
            ManageMovimento();
        }
	}

    public void ManageMovimento() {
        // speed is in degrees per 1/60 s frame, scaled by deltaTime. At speed 4 the ball turns 240
        // degrees a second at any frame rate, and stands still while timeScale is 0.
        transform.RotateAround(target.transform.position, asseZ, speed * randomDirection * 60 * Time.deltaTime);
        // The point at distance radius from the target, along the ball's current direction from
        // it. For example, a target at the origin, a ball at (0,3,0) and radius 1 give (0,1,0).
        desiredPosition = (transform.position - target.transform.position).normalized * radius + target.transform.position;
        // Covers at most speedRadius units per second and stops exactly at desiredPosition, so the
        // ball spirals in or out toward the ring without overshooting.
        transform.position = Vector3.MoveTowards(transform.position, desiredPosition, Time.deltaTime * speedRadius);
    }

    public void ManagePosizionamento() {
        // The ball falls 1 unit per second until y is 5 or less; starting from y = 8, that takes
        // about 3 seconds.
        if (gameObject.transform.position.y > 5) {
            gameObject.transform.position += new Vector3(0, -1 * Time.deltaTime, 0);
        }else {
            posizionamentoEAvvicinamento = true; 
        }
    }

    public void CambiaColore() {

        // Only a ball that takes index 0 from the shared indicePallina counter gets a new colour
        // here. The counter alternates 0 and 1, so every other ball keeps the tag, sprite and
        // trail it already had.
        if (Salvataggio.control.indicePallina == 0) {

            // The value of coloreSpawn after the increment decides the colour. A 0 becomes 1
            // (Arancione), and a 1 becomes 2, which is replaced by a random 0 or 1 because
            // Random.Range with ints excludes its upper bound.
            mySprite.sprite = otherSprite[Salvataggio.control.coloreSpawn];
            Salvataggio.control.coloreSpawn++;
            if (Salvataggio.control.coloreSpawn == 2) {
                Salvataggio.control.coloreSpawn = Random.Range(0, 2);
                mySprite.sprite = otherSprite[Salvataggio.control.coloreSpawn];
                Salvataggio.control.Save();
            }

            if (Salvataggio.control.coloreSpawn == 0) {

                // If more than one pack holds 2, every matching block runs in order and the
                // highest pack wins. If none does, only the sprite changes.
                if (Salvataggio.control.cerchioPack1 == 2) {
                    gameObject.tag = "Blu";
                    myTrail.startColor = colorOfTrail[0];
                    myTrail.endColor = colorOfTrail[0];
                }

                if (Salvataggio.control.cerchioPack2 == 2) {
                    gameObject.tag = "Blu2";
                    myTrail.startColor = colorOfTrail[2];
                    myTrail.endColor = colorOfTrail[2];
                }

                if (Salvataggio.control.cerchioPack3 == 2) {
                    gameObject.tag = "Blu3";
                    myTrail.startColor = colorOfTrail[4];
                    myTrail.endColor = colorOfTrail[4];
                }

                if (Salvataggio.control.cerchioPack4 == 2) {
                    gameObject.tag = "Blu4";
                    myTrail.startColor = colorOfTrail[6];
                    myTrail.endColor = colorOfTrail[6];
                }

                if (Salvataggio.control.cerchioPack5 == 2) {
                    gameObject.tag = "Blu5";
                    myTrail.startColor = colorOfTrail[8];
                    myTrail.endColor = colorOfTrail[8];
                }

                // Overrides the sprite set above, so the sprite always matches the branch taken.
                mySprite.sprite = otherSprite[0];
            }

            if (Salvataggio.control.coloreSpawn == 1) {

                if (Salvataggio.control.cerchioPack1 == 2) {
                    gameObject.tag = "Arancione";
                    myTrail.startColor = colorOfTrail[1];
                    myTrail.endColor = colorOfTrail[1];
                }

                if (Salvataggio.control.cerchioPack2 == 2) {
                    gameObject.tag = "Arancione2";
                    myTrail.startColor = colorOfTrail[3];
                    myTrail.endColor = colorOfTrail[3];
                }

                if (Salvataggio.control.cerchioPack3 == 2) {
                    gameObject.tag = "Arancione3";
                    myTrail.startColor = colorOfTrail[5];
                    myTrail.endColor = colorOfTrail[5];
                }

                if (Salvataggio.control.cerchioPack4 == 2) {
                    gameObject.tag = "Arancione4";
                    myTrail.startColor = colorOfTrail[7];
                    myTrail.endColor = colorOfTrail[7];
                }

                if (Salvataggio.control.cerchioPack5 == 2) {
                    gameObject.tag = "Arancione5";
                    myTrail.startColor = colorOfTrail[9];
                    myTrail.endColor = colorOfTrail[9];
                }

                // Same override for the Arancione branch.
                mySprite.sprite = otherSprite[1];
            }
        }

        myIndex = Salvataggio.control.indicePallina;

        Debug.Log(gameObject.name + " ha l'indice: " + Salvataggio.control.indicePallina);

        // Advances and wraps the shared counter, so successive balls get indices 0, 1, 0, 1; Save
        // below persists it.
        Salvataggio.control.indicePallina++;

        if (Salvataggio.control.indicePallina >= 2) {
            Salvataggio.control.indicePallina = 0;
        }

        // While timerGenerale is above 20 and at most 40, each ball created reverses direction at
        // speed 4. Above 60 the speed is 4.5. Between 40 and 60 the speed keeps its inspector
        // value.
        if(Salvataggio.control.timerGenerale > 20 && Salvataggio.control.timerGenerale <= 40) {
            randomDirection = -1;
            speed = 4f;
        }

        if (Salvataggio.control.timerGenerale > 60) {
            speed = 4.5f;
        }

        // Above 40 the direction follows the tag set above, before CambioColoreCheck flips it: -1
        // for Arancione tags and 1 for Blu tags. Any other tag keeps the earlier value.
        if (Salvataggio.control.timerGenerale > 40) {
            if(gameObject.tag == "Arancione" || gameObject.tag == "Arancione2" || gameObject.tag == "Arancione3" || gameObject.tag == "Arancione4" || gameObject.tag == "Arancione5") {
                randomDirection = -1;
            }
            if (gameObject.tag == "Blu" || gameObject.tag == "Blu2" || gameObject.tag == "Blu3" || gameObject.tag == "Blu4" || gameObject.tag == "Blu5") {
                randomDirection = 1;
            }
        }
        
        Salvataggio.control.Save();

     }

    public void OnTriggerEnter2D(Collider2D col){

        if (col.gameObject.tag == "Nucleo") {
                     
        }

        // Contact with a 2D trigger tagged Distruttore destroys this ball.
        if (col.gameObject.tag == "Distruttore") {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Unconditional form of the toggle in Update, called once from Start to invert the colour
    /// CambiaColore chose. It does not check pause, touch or checkTouch.
    /// </summary>
    public void CambioColoreCheck() {

        if (gameObject.tag == "Arancione" && limitaSwitchColore == 0) {
            mySprite.sprite = otherSprite[0];
            limitaSwitchColore++;
            gameObject.tag = "Blu";
            myTrail.startColor = colorOfTrail[0];
            myTrail.endColor = colorOfTrail[0];
        }

        if (gameObject.tag == "Arancione2" && limitaSwitchColore == 0) {
            mySprite.sprite = otherSprite[0];
            limitaSwitchColore++;
            gameObject.tag = "Blu2";
            myTrail.startColor = colorOfTrail[2];
            myTrail.endColor = colorOfTrail[2];
        }

        if (gameObject.tag == "Arancione3" && limitaSwitchColore == 0) {
            mySprite.sprite = otherSprite[0];
            limitaSwitchColore++;
            gameObject.tag = "Blu3";
            myTrail.startColor = colorOfTrail[4];
            myTrail.endColor = colorOfTrail[4];
        }

        if (gameObject.tag == "Arancione4" && limitaSwitchColore == 0) {
            mySprite.sprite = otherSprite[0];
            limitaSwitchColore++;
            gameObject.tag = "Blu4";
            myTrail.startColor = colorOfTrail[6];
            myTrail.endColor = colorOfTrail[6];
        }

        if (gameObject.tag == "Arancione5" && limitaSwitchColore == 0) {
            mySprite.sprite = otherSprite[0];
            limitaSwitchColore++;
            gameObject.tag = "Blu5";
            myTrail.startColor = colorOfTrail[8];
            myTrail.endColor = colorOfTrail[8];
        }


        if (gameObject.tag == "Blu" && limitaSwitchColore == 0) {
            mySprite.sprite = otherSprite[1];
            limitaSwitchColore++;
            gameObject.tag = "Arancione";
            myTrail.startColor = colorOfTrail[1];
            myTrail.endColor = colorOfTrail[1];
        }

        if (gameObject.tag == "Blu2" && limitaSwitchColore == 0) {
            mySprite.sprite = otherSprite[1];
            limitaSwitchColore++;
            gameObject.tag = "Arancione2";
            myTrail.startColor = colorOfTrail[3];
            myTrail.endColor = colorOfTrail[3];
        }

        if (gameObject.tag == "Blu3" && limitaSwitchColore == 0) {
            mySprite.sprite = otherSprite[1];
            limitaSwitchColore++;
            gameObject.tag = "Arancione3";
            myTrail.startColor = colorOfTrail[5];
            myTrail.endColor = colorOfTrail[5];
        }

        if (gameObject.tag == "Blu4" && limitaSwitchColore == 0) {
            mySprite.sprite = otherSprite[1];
            limitaSwitchColore++;
            gameObject.tag = "Arancione4";
            myTrail.startColor = colorOfTrail[7];
            myTrail.endColor = colorOfTrail[7];
        }

        if (gameObject.tag == "Blu5" && limitaSwitchColore == 0) {
            mySprite.sprite = otherSprite[1];
            limitaSwitchColore++;
            gameObject.tag = "Arancione5";
            myTrail.startColor = colorOfTrail[9];
            myTrail.endColor = colorOfTrail[9];
        }

        limitaSwitchColore = 0;
        Debug.Log("Cambio Colore");

    }
}
