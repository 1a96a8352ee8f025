using UnityEngine;

/// <summary>
/// Trigger on the core that turns a falling ball of the active pack into a ring stacked along z.
/// </summary>
public class ManageNucleo : MonoBehaviour
{

    public GameObject[] cerchiBlu; //Sprite degli anelli blu
    public GameObject[] cerchiArancioni; //Sprite degli anelli arancioni

    public Sprite[] nuclei;
    public SpriteRenderer mySprite;

    public int cambioColoreNucleo;

    /// <summary>
    /// Load comes first because ColoreNucleoOnStart reads the pack values.
    /// </summary>
    void Start()
    {
        //Carichiamo i progressi
        Salvataggio.control.Load();

        ColoreNucleoOnStart();
    }

    void Update()
    {

    }

    //Se la palla blu collide con il nucleo allora viene distrutta la sfera e viene istanziato l'anello
    public void OnTriggerEnter2D(Collider2D col)
    {
        //Controlliamo che il cerchiopack 1 è attivo e colliding promette di essere blu allora...
        if (col.gameObject.tag == "Blu" && Salvataggio.control.cerchioPack1 == 2)
        {
            // Only the pack whose cerchioPackN is 2 reacts. A ball tagged for another pack is
            // neither destroyed nor turned into a ring. Tag BluN maps to cerchiBlu[N-1], so both
            // ring arrays need five entries. Each ring goes at valoreSpawnZ + 1 before the counter
            // rises, so from 0 the rings land at z 1, 2, 3.
            Debug.Log("Collisione con sfere del pack 1, blu");
            //Distruggiamo la sfera blu
            Destroy(col.gameObject);

            //Incrementiamo il numero dell'anelli blu
            Salvataggio.control.currentBlu++;

            //Instanziamo l'anello
            Instantiate(cerchiBlu[0], new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Salvataggio.control.valoreSpawnZ + 1), Quaternion.identity);
            //Il valore di spawnZ aumenta di 1 per creare la sequenza di anelli
            Salvataggio.control.valoreSpawnZ += 1;
            //Salviamo
            Salvataggio.control.Save();
        }

       
        //METTIAMO LE CONDIZIONI PER IL PACK2
        if (col.gameObject.tag == "Blu2" && Salvataggio.control.cerchioPack2 == 2)
        {
            // Every ring is saved at once, so the counters and z survive a quit in the middle of a
            // run.
            Debug.Log("Collisione con sfere del pack 2, blu");
            //Distruggiamo la sfera blu
            Destroy(col.gameObject);

            //Incrementiamo il numero dell'anelli blu
            Salvataggio.control.currentBlu++;

            //Instanziamo l'anello
            Instantiate(cerchiBlu[1], new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Salvataggio.control.valoreSpawnZ + 1), Quaternion.identity);
            //Il valore di spawnZ aumenta di 1 per creare la sequenza di anelli
            Salvataggio.control.valoreSpawnZ += 1;
            //Salviamo
            Salvataggio.control.Save();
        }

        //METTIAMO LE CONDIZIONI PER IL PACK3
        if (col.gameObject.tag == "Blu3" && Salvataggio.control.cerchioPack3 == 2)
        {
            Debug.Log("Collisione con sfere del pack 3, blu");
            //Distruggiamo la sfera blu
            Destroy(col.gameObject);

            //Incrementiamo il numero dell'anelli blu
            Salvataggio.control.currentBlu++;

            //Instanziamo l'anello
            Instantiate(cerchiBlu[2], new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Salvataggio.control.valoreSpawnZ + 1), Quaternion.identity);
            //Il valore di spawnZ aumenta di 1 per creare la sequenza di anelli
            Salvataggio.control.valoreSpawnZ += 1;
            //Salviamo
            Salvataggio.control.Save();
        }

        //METTIAMO LE CONDIZIONI PER IL PACK4
        if (col.gameObject.tag == "Blu4" && Salvataggio.control.cerchioPack4 == 2)
        {
            Debug.Log("Collisione con sfere del pack 4, blu");
            //Distruggiamo la sfera blu
            Destroy(col.gameObject);

            //Incrementiamo il numero dell'anelli blu
            Salvataggio.control.currentBlu++;

            //Instanziamo l'anello
            Instantiate(cerchiBlu[3], new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Salvataggio.control.valoreSpawnZ + 1), Quaternion.identity);
            //Il valore di spawnZ aumenta di 1 per creare la sequenza di anelli
            Salvataggio.control.valoreSpawnZ += 1;
            //Salviamo
            Salvataggio.control.Save();
        }

        //METTIAMO LE CONDIZIONI PER IL PACK5
        if (col.gameObject.tag == "Blu5" && Salvataggio.control.cerchioPack5 == 2)
        {
            Debug.Log("Collisione con sfere del pack 5, blu");
            //Distruggiamo la sfera blu
            Destroy(col.gameObject);

            //Incrementiamo il numero dell'anelli blu
            Salvataggio.control.currentBlu++;

            //Instanziamo l'anello
            Instantiate(cerchiBlu[4], new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Salvataggio.control.valoreSpawnZ + 1), Quaternion.identity);
            //Il valore di spawnZ aumenta di 1 per creare la sequenza di anelli
            Salvataggio.control.valoreSpawnZ += 1;
            //Salviamo
            Salvataggio.control.Save();
        }

        //PACK 1
        //Controliamo la stessa cosa ma con con l'anello arancione
        if (col.gameObject.tag == "Arancione" && Salvataggio.control.cerchioPack1 == 2)
        {
            // Orange mirrors blue but counts currentArancione and uses cerchiArancioni.
            // InizializzaVariabiliSalvataggio zeroes both counters between runs.
            Debug.Log("Collisione con sfere del pack 1, arancione");
            //Distruggiamo la sfera arancione
            Destroy(col.gameObject);

            //Incrementiamo il numero dell'anelli arancioni
            Salvataggio.control.currentArancione++;

            //Instanziamo l'anello arancione
            Instantiate(cerchiArancioni[0], new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Salvataggio.control.valoreSpawnZ + 1), Quaternion.identity);
            //Il valore di spawnZ aumenta di 1 per creare la sequenza di anelli
            Salvataggio.control.valoreSpawnZ += 1;
            //Salviamo
            Salvataggio.control.Save();
        }

        //PACK 2
        if (col.gameObject.tag == "Arancione2" && Salvataggio.control.cerchioPack2 == 2)
        {
            Debug.Log("Collisione con sfere del pack 2, arancione");
            //Distruggiamo la sfera arancione
            Destroy(col.gameObject);

            //Incrementiamo il numero dell'anelli arancioni
            Salvataggio.control.currentArancione++;

            //Instanziamo l'anello arancione
            Instantiate(cerchiArancioni[1], new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Salvataggio.control.valoreSpawnZ + 1), Quaternion.identity);
            //Il valore di spawnZ aumenta di 1 per creare la sequenza di anelli
            Salvataggio.control.valoreSpawnZ += 1;
            //Salviamo
            Salvataggio.control.Save();
        }

        //PACK 3
        if (col.gameObject.tag == "Arancione3" && Salvataggio.control.cerchioPack3 == 2)
        {
            Debug.Log("Collisione con sfere del pack 3, arancione");
            //Distruggiamo la sfera arancione
            Destroy(col.gameObject);

            //Incrementiamo il numero dell'anelli arancioni
            Salvataggio.control.currentArancione++;

            //Instanziamo l'anello arancione
            Instantiate(cerchiArancioni[2], new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Salvataggio.control.valoreSpawnZ + 1), Quaternion.identity);
            //Il valore di spawnZ aumenta di 1 per creare la sequenza di anelli
            Salvataggio.control.valoreSpawnZ += 1;
            //Salviamo
            Salvataggio.control.Save();
        }

        //PACK 4
        if (col.gameObject.tag == "Arancione4" && Salvataggio.control.cerchioPack4 == 2)
        {
            Debug.Log("Collisione con sfere del pack 4, arancione");
            //Distruggiamo la sfera arancione
            Destroy(col.gameObject);

            //Incrementiamo il numero dell'anelli arancioni
            Salvataggio.control.currentArancione++;

            //Instanziamo l'anello arancione
            Instantiate(cerchiArancioni[3], new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Salvataggio.control.valoreSpawnZ + 1), Quaternion.identity);
            //Il valore di spawnZ aumenta di 1 per creare la sequenza di anelli
            Salvataggio.control.valoreSpawnZ += 1;
            //Salviamo
            Salvataggio.control.Save();
        }

        //PACK 5
        if (col.gameObject.tag == "Arancione5"  && Salvataggio.control.cerchioPack5 == 2)
        {
            Debug.Log("Collisione con sfere del pack 5, arancione");
            //Distruggiamo la sfera arancione
            Destroy(col.gameObject);

            //Incrementiamo il numero dell'anelli arancioni
            Salvataggio.control.currentArancione++;

            //Instanziamo l'anello arancione
            Instantiate(cerchiArancioni[4], new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Salvataggio.control.valoreSpawnZ + 1), Quaternion.identity);
            //Il valore di spawnZ aumenta di 1 per creare la sequenza di anelli
            Salvataggio.control.valoreSpawnZ += 1;
            //Salviamo
            Salvataggio.control.Save();
        }
    }

    /// <summary>
    /// Random.Range with int bounds excludes the max, so pack N picks nuclei index 2N-2 or 2N-1.
    /// For example, pack 3 gives 4 or 5, so nuclei needs ten entries.
    /// </summary>
    public void ColoreNucleoOnStart() 
    {
        //Controlliamo i cerchi sbloccati
        if (Salvataggio.control.cerchioPack1 == 2)
        {
            cambioColoreNucleo = Random.Range(0, 2);
            mySprite.sprite = nuclei[cambioColoreNucleo];
        }
        if (Salvataggio.control.cerchioPack2 == 2)
        {
            cambioColoreNucleo = Random.Range(2, 4);
            mySprite.sprite = nuclei[cambioColoreNucleo];
        }
        if (Salvataggio.control.cerchioPack3 == 2)
        {
            cambioColoreNucleo = Random.Range(4, 6);
            mySprite.sprite = nuclei[cambioColoreNucleo];
        }
        if (Salvataggio.control.cerchioPack4 == 2)
        {
            cambioColoreNucleo = Random.Range(6, 8);
            mySprite.sprite = nuclei[cambioColoreNucleo];
        }
        // The checks run in order, so if several packs are at 2 the highest one sets the sprite.
        // If none is at 2, the sprite stays as assigned.
        if (Salvataggio.control.cerchioPack5 == 2)
        {
            cambioColoreNucleo = Random.Range(8, 10);
            mySprite.sprite = nuclei[cambioColoreNucleo];
        }
    }
}
