using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Drives the menu, pause, game over and shop canvases, and keeps the run values in
/// Salvataggio.control in step with them.
/// </summary>
public class ManageMenu : MonoBehaviour
{
    public GameObject canvasMenu; //Canvas Menu
    public GameObject gameOver; //Canvas GameOver
    public GameObject[] circ1; //Array Game Objects nel gioco cerchio pezzetto verde
    public GameObject[] circ2; //Array Game Objects nel gioco cerchio pezzetto verde scuro
    public GameObject[] circ3; //Array Game Objects nel gioco cerchio pezzetto uva
    public ManageGamePlay rifManageGameplay; //Riferimento Script ManageGamePlay
    public GameObject bottoneContinua; //Bottone Continua nel Canvas Menu
    public GameObject bottoneRiprendi; //Bottone Riprendi nel Canvas GameOver
    public GameObject distruttore; //GameObject Distruttore
    public GameObject backGround; //Sfondo gioco
    public GameObject shop;

    public Text highScore; //Testo HighScore nel Canvas Menu

    public GameObject otherGames; //Altri giochi

    public GameObject tutorial;

    public GameObject[] moneteGratis;

    public GameObject popUpIniziale;

    public Text[] testo;

    public int i;

    public GameObject kernelParticles;
    public GameObject bottoneKernel;

    public GameObject continueAds;

    public Text[] scores;

    void Start()
    {
        // Time.timeScale is global and survives a scene load, so a game left paused by Pausa would
        // otherwise start frozen.
        Time.timeScale = 1;

        // Load must come first, because the reward icons, the first-game popup and the language
        // below all read saved values.
        Salvataggio.control.Load();

        gameOver.SetActive(false);
        canvasMenu.SetActive(true);
        bottoneContinua.SetActive(true);
        bottoneRiprendi.SetActive(false);
        distruttore.SetActive(false);
        backGround.SetActive(false);
        shop.SetActive(false);

        HighScore();

        tutorial.SetActive(false);

        //Controlliamo quali sono le monete gratis attive, se già usate le disabilitiamo dal display
        if (Salvataggio.control.freeCoins1 >= 1)
        {
            // freeCoinsN is 0 until claimed and 1 after, so a claimed reward stays hidden across
            // launches.
            moneteGratis[0].SetActive(false);
        }
        if (Salvataggio.control.freeCoins2 >= 1)
        {
            moneteGratis[1].SetActive(false);
        }
        if (Salvataggio.control.freeCoins3 >= 1)
        {
            moneteGratis[2].SetActive(false);
        }
        if (Salvataggio.control.freeCoins4 >= 1)
        {
            moneteGratis[3].SetActive(false);
        }

        //Verifico la prima volta che l'utente gioca per presentargli il popup iniziale
        if (Salvataggio.control.numeroPartite == 0)
        {
            // numeroPartite only grows in StartGame, so the popup appears only until the first
            // game starts.
            popUpIniziale.SetActive(true);
        }
        else
        {
            popUpIniziale.SetActive(false);
        }

        //Agiorniamo la lingua del gioco preselezionata
        AggiornaLingue();
    }
   
    void Update()
    {

    }

    /// <summary>
    /// Best shows highScore as stored. Only HighScore() raises it, so a record set in this run
    /// shows there after Home runs.
    /// </summary>
    public void AttivaGameOver()
    {
        //Verifichiamo se il personaggio non sta giocando dal momento che mentre aspetta che la croce appaia potrebbe perdere
        Salvataggio.control.playGame = 0;
        //Stampiamo il punteggio raggiunto nei testi Game Over e HighScore
        scores[0].text = "" + Salvataggio.control.score;
        scores[1].text = "Best: " + Salvataggio.control.highScore;
        //Attiviamo il canvas gameOver
        gameOver.SetActive(true);
        //Salviamo i dati
        Salvataggio.control.Save();
    }

    public void ContinuePlay()
    {
        RespawnDestroyButton();
        gameOver.SetActive(false);
        // ManageNucleoExplosion.Start reads this. Objects that start while it is 1 run Esplosione,
        // and Home sets it back to 0.
        Salvataggio.control.respawnDestry = 1;
        Salvataggio.control.Save();
    }

    public void Home()
    {
        //Resettiamo le stampe raggiunte nell'apprendimento
        scores[0].text = string.Empty;
        scores[1].text = string.Empty;

        //Cambiamo lo stato del tutorial boin disabilitato
        tutorial.SetActive(false);

        // Turned back on here so the continue option is offered again at the next game over.
        continueAds.SetActive(true);

        //Variabili di salvataggio a zero
        Salvataggio.control.respawnDestry = 0;
        Salvataggio.control.pausaAttiva = 0;
        Salvataggio.control.Save();

        //Resettiamo il timeScale del gioco
        Time.timeScale = 1;
    
        //Attiviamo il distruttore dei livelli
        distruttore.SetActive(true);

        //Disattiviamo lo sfondo del gioco
        backGround.SetActive(false);

        //Ricerchiamo gli anelli del livello giocato
        circ1 = GameObject.FindGameObjectsWithTag("Circ1");
        // FindGameObjectsWithTag returns only active objects, and Destroy takes effect at the end
        // of the frame.
        circ2 = GameObject.FindGameObjectsWithTag("Circ2");
        circ3 = GameObject.FindGameObjectsWithTag("Circ3");

        //Li distruggiamo uno per uno
        foreach (GameObject cerchi in circ1)
            Destroy(cerchi);
        foreach (GameObject cerchi in circ2)
            Destroy(cerchi);
        foreach (GameObject cerchi in circ3)
            Destroy(cerchi);

        //Disabilitiamo la schermata di GameOver e attiviamo quella del Menu
        gameOver.SetActive(false);
        canvasMenu.SetActive(true);
        //Se si arriva dalla pausa rimettiamo continua al posto di riprendi
        bottoneContinua.SetActive(true);
        bottoneRiprendi.SetActive(false);

        //Controlliamo sempre se esiste un nuovo HighScore
        HighScore();
        //Anche il testo del record nella lingua scelta mostra il nuovo valore
        AggiornaLingue();

        //Trasformiamo il punteggio ottenuto in cristalli da mostare nello shop nella schermata del menu
        Salvataggio.control.cristalli += Salvataggio.control.score;

        // HighScore() and the crystal credit above must stay before
        // InizializzaVariabiliSalvataggio, which zeroes score. Moved after it, both would read 0.
        Salvataggio.control.playGame = 0;

        //Inizializziamo le variabili conservate. 
        InizializzaVariabiliSalvataggio();

        //Inizializziamo la variabile cosi da poter riniziare il gioco da capo
        rifManageGameplay.InizializzaVariabili();

        //Confermiamo il salvataggio
        Salvataggio.control.Save();
    }

    /// <summary>
    /// playGame++ gives 1 only because game over and Home reset it to 0 first. numeroPartite is
    /// raised before the tutorial test, so games 1 to 4 show the tutorial and it stays hidden from
    /// the fifth game on.
    /// </summary>
    public void StartGame()
    {
        //Spegnamo il distruttore
        distruttore.SetActive(false);

        //Turniamo il playGame ad 1 per definire che l'utente sta giocano
        Salvataggio.control.playGame++;
        //Aggiorniamo la variabile numero di partite per controllare la presenza del tutorial
        Salvataggio.control.numeroPartite++;
        //Salviamo
        Salvataggio.control.Save();

        //Spegniamo il canvas
        canvasMenu.SetActive(false);

        //Facciamo apparire sfondo di gioco
        backGround.SetActive(true);

        //Segnaliamo la necessita' del tutorial
        if (Salvataggio.control.numeroPartite >= 5) tutorial.SetActive(false);  else  tutorial.SetActive(true);
    }

    public void Retry()
    {
        //Cambiamo la speed del gioco a normale
        Time.timeScale = 1;
        //Attiviamo il distruttore dei livelli
        distruttore.SetActive(true);
        //Richiamiamo le funzioni per il restart del gioco
        Home();
        // Home leaves the menu canvas and distruttore on and playGame at 0. StartGame then turns
        // both off and raises playGame to 1 in the same frame. Home also credits the score as
        // crystals on a retry.
        StartGame();
    }

    /// <summary>
    /// Clears only per-run values. cristalli, highScore, numeroPartite, freeCoinsN and lingua carry
    /// over.
    /// </summary>
    public void InizializzaVariabiliSalvataggio()
    {
        Salvataggio.control.numeroDiAnelli = 0;
        Salvataggio.control.valoreSpawnZ = 0;
        Salvataggio.control.currentBlu = 0;
        Salvataggio.control.currentArancione = 0;
        Salvataggio.control.indicePallina = 0;
        Salvataggio.control.score = 0;
        Salvataggio.control.combo = 0;
        Salvataggio.control.playGame = 0;
        //Salviamo
        Salvataggio.control.Save();
    }

    /// <summary>
    /// The gameOver canvas doubles as the pause screen, with Continua hidden and Riprendi shown on
    /// it. With timeScale at 0, scaled time and physics stop, but Update still runs.
    /// </summary>
    public void Pausa()
    {
        //Rallentiamo il gioco tenendolo pausa
        Time.timeScale = 0;

        //Spegiamo il bottone continua del canvas menu
        bottoneContinua.SetActive(false);
        //Accendiamo dei bottoni
        gameOver.SetActive(true);
        bottoneRiprendi.SetActive(true);

        //Salviamo l'attivazione del pulsante pausa per mantenerlo in pausa
        Salvataggio.control.pausaAttiva = 1;
        Salvataggio.control.Save();
    }

    public void Riprendi()
    {
        //Togliamo il valore pausa dell'applicazione aggiornandolo nel salvataggio
        Salvataggio.control.pausaAttiva = 0;
        Salvataggio.control.Save();

        //Togliamo la pausa settando il timeScale a 1
        Time.timeScale = 1;

        //Disattiviamo il canvas gameover e il pulsante di riprendi
        gameOver.SetActive(false);
        bottoneRiprendi.SetActive(false);
        //Riaccendiamo il bottone continua spento dalla pausa
        bottoneContinua.SetActive(true);
    }

    public void Shop(int i)
    {
        // The parameter hides the field i, so the sound toggle is untouched. 0 opens the shop, 1
        // closes it, and any other value does nothing.
        if(i == 0)
        {
            shop.SetActive(true);
        }else if(i == 1)
        {
            shop.SetActive(false);
        }
    }

    /// <summary>
    /// The comparison is strict, so an equal score neither saves nor changes the record.
    /// </summary>
    public void HighScore()
    {
        //Se lo scorso punteggio è minore di score allora lo aggiorniamo e conserviamo
        if (Salvataggio.control.highScore < Salvataggio.control.score)
        {
            Salvataggio.control.highScore = Salvataggio.control.score;
            Salvataggio.control.Save();
        }

        //Mostriamo il highscore nel Text del menu
        highScore.text = "HighScore: " + Salvataggio.control.highScore;
    }

    /// <summary>
    /// 1 shows the panel and 2 hides it. Other values do nothing.
    /// </summary>
    public void OpenOtherGames(int i)
    {
        //Se i == 1 allora bisogna mostrare le pubblicità degli altri giochi disponibili
        if (i == 1)
        {
            otherGames.SetActive(true);
        }

        //Se i == 2 allora bisogna disattivare il gameObject di otherGames
        if (i == 2)
        {
            otherGames.SetActive(false);
        }
    }

    //Le open links permettono di andare nei relativi indirizzi dei pack per scaricare l'applicazione
    public void OpenLinkSnakeBalls()
    {
        //Android
        if (Application.platform == RuntimePlatform.Android)
        {
            //Apriamo il link al gioco su PlayStore
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.SnakeBalls");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            //Apriamo il link al gioco su AppStore
            Application.OpenURL("https://itunes.apple.com/it/app/snake-balls/id0000000001?mt=8");
        }
    }

    /// <summary>
    /// Like every OpenLink method, this opens a store page only on Android and iOS. In the editor
    /// and on other platforms nothing happens.
    /// </summary>
    public void OpenLinkUpsideDown()
    {
        //Android
        if (Application.platform == RuntimePlatform.Android)
        {
            //Apriamo il link al gioco su PlayStore
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.UpsideDown");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            //Apriamo il link al gioco su AppStore
            Application.OpenURL("https://itunes.apple.com/it/app/upside-down/id0000000002?mt=8");
        }
    }

    public void OpenLinkColorBall()
    {
        //Android
        if (Application.platform == RuntimePlatform.Android)
        {
            //Apriamo il link al gioco su PlayStore
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.ColorBall");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            //Apriamo il link al gioco su AppStore
            Application.OpenURL("https://itunes.apple.com/us/app/color-ball/id0000000003?l=it&ls=1&mt=8");
        }
    }

    public void OpenLinkGloballs()
    {
        //Android
        if (Application.platform == RuntimePlatform.Android)
        {
            //Apriamo il link al gioco su PlayStore
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.Globalls");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            //Apriamo il link al gioco su AppStore
            Application.OpenURL("https://itunes.apple.com/us/app/globalls/id0000000004?l=it&ls=1&mt=8");
        }
    }

    //Funzioni per le monete in regalo

    //Funzione per le monete numero 1
    public void FreeCoin1()
    {
        //Se freeCoins1 è 0 allora si puo' prendere la moneta altrimenti non si fa nulla
        if (Salvataggio.control.freeCoins1 == 0)
        {
            //La moneta richiesta viene aggiunta al totale dei cristalli
            Salvataggio.control.freeCoins1 += 1;
            // Each of the four rewards gives 200 crystals once. The 0 test and the step to 1 are
            // the only guard against a second claim, and the save keeps that across launches.
            Salvataggio.control.cristalli += 200;
            Salvataggio.control.Save();
            //L'imagine delle monete viene pulita
            moneteGratis[0].SetActive(false);
        }
    }

    //Funzione per le monete numero 2
    public void FreeCoin2()
    {
        //Se freeCoins2 è 0 allora si puo' prendere la moneta altrimenti non si fa nulla
        if (Salvataggio.control.freeCoins2 == 0)
        {
            //La moneta richiesta viene aggiunta al totale dei cristalli
            Salvataggio.control.freeCoins2 += 1;
            Salvataggio.control.cristalli += 200;
            Salvataggio.control.Save();
            //L'imagine delle monete viene pulita
            moneteGratis[1].SetActive(false);
        }
    }

    //Funzione per le monete numero 3
    public void FreeCoin3()
    {
        //Se freeCoins3 è 0 allora si puo' prendere la moneta altrimenti non si fa nulla
        if (Salvataggio.control.freeCoins3 == 0)
        {
            //La moneta richiesta viene aggiunta al totale dei cristalli
            Salvataggio.control.freeCoins3 += 1;
            Salvataggio.control.cristalli += 200;
            Salvataggio.control.Save();
            //L'imagine delle monete viene pulita
            moneteGratis[2].SetActive(false);
        }
    }

    //Funzione per le monete numero 4
    public void FreeCoin4()
    {
        //Se freeCoins4 è 0 allora si puo' prendere la moneta altrimenti non si fa nulla
        if (Salvataggio.control.freeCoins4 == 0)
        {
            //La moneta richiesta viene aggiunta al totale dei cristalli
            Salvataggio.control.freeCoins4 += 1;
            Salvataggio.control.cristalli += 200;
            Salvataggio.control.Save();
            //L'imagine delle monete viene pulita
            moneteGratis[3].SetActive(false);
        }
    }

    /// <summary>
    /// lingua 0 is English and 1 is Italian. The first-game popup closes once a language is picked.
    /// </summary>
    public void LinguaEng()
    {
        Salvataggio.control.lingua = 0;
        Salvataggio.control.Save();
        AggiornaLingue();
        popUpIniziale.SetActive(false);
    }

    public void LinguaIta()
    {
        Salvataggio.control.lingua = 1;
        Salvataggio.control.Save();
        AggiornaLingue();
        popUpIniziale.SetActive(false);
    }

    public void AggiornaLingue()
    {
        // Any lingua other than 0 or 1 leaves the texts as they are. testo needs eight entries: 0
        // to 6 here and 7 for the sound label.
        if(Salvataggio.control.lingua == 0)
        {
            testo[0].text = "highscore: " + Salvataggio.control.highScore;
            testo[1].text = "other games";
            testo[2].text = "tap the icon to download";
            testo[3].text = "colors: ";
            testo[4].text = "backgrounds: ";
            testo[5].text = "Tap to invert the color of the descending balls.";
            testo[6].text = "Make three circles with the same color in the same row.";
        }
        if (Salvataggio.control.lingua == 1)
        {
            testo[0].text = "record: " + Salvataggio.control.highScore;
            testo[1].text = "altri giochi";
            testo[2].text = "tocca l'icona per scaricare";
            testo[3].text = "colori: ";
            testo[4].text = "sfondi: ";
            testo[5].text = "Tocca per invertire colore alle sfere che scendono.";
            testo[6].text = "Crea tre anelli dello stesso colore per far punti.";
        }
    }

    public void AttivaDisattivaSuono()
    {
        // i cycles 0, 1, 0, so from 0 a tap mutes and the next tap unmutes. The state lives only
        // in i, not in Salvataggio, and AudioListener.volume affects all audio.
        i++;

        if(i == 2)
        {
            i = 0;
        }

        if(i == 1)
        {
            AudioListener.volume = 0;
            testo[7].text = "Sound off";
            Debug.Log("OFF");
        }
        if (i == 0)
        {
            AudioListener.volume = 1;
            testo[7].text = "Sound on";
            Debug.Log("ON");
        }
    }
    public void RespawnDestroyButton()
    {
        //Instanziamo le particelle dell'esplosione dell'anello
        Instantiate(kernelParticles, new Vector3(0, 1, -0.6f), Quaternion.identity);
        // Both are spawned at the same point. Esplosione later finds an object tagged
        // KernelParticles and destroys it.
        Instantiate(bottoneKernel, new Vector3(0, 1, -0.6f), Quaternion.identity);
    }
}
