using UnityEngine;

public class ManageNucleoExplosion : MonoBehaviour
{

    public GameObject particleTouchKernel;
    public GameObject distruttoreAnelli;

    public GameObject kernelParticles;

    void Start()
    {
        // ManageMenu.ContinuePlay sets respawnDestry to 1, and Home sets it back to 0.
        Salvataggio.control.Load();

        //Controlliamo la necessità di far respawnare il Nucleo 
        if (Salvataggio.control.respawnDestry == 1)
        {
            //Esplodiamo nucleo facendo le particelle respawnare. L'utente deve sapere che se ha risuscitato il nucleo allora deve prima fare partire il gioco premendo la sfera centrale e continuare a giocare. In ogni caso siamo nelle condizioni di riaprire la schermata del gioco
            Esplosione();
        }
    }

    void Update()
    {

    }

    public void Esplosione()
    {
        //Instanziamo le particelle dell'esplosione
        Instantiate(particleTouchKernel, new Vector3(0, 1, 0), Quaternion.identity);

        //Instanziamo il distruttore (graficamente ruota un po piu' in avanti rispetto al centro)
        Instantiate(distruttoreAnelli, new Vector3(-4, 1, 0), Quaternion.identity);

        //Distruggiamo il nucleo in quanto la funzione viene eseguita con risuscitazione del nucleo
        Destroy(gameObject);

        //Andiamo a capire se la particella esplosione aveva già esplosione in precedenza. In tal caso la distruggiamo per far solo movimento graduale
        kernelParticles = GameObject.FindGameObjectWithTag("KernelParticles");
        // Destroy on this object waits until the end of the frame, so this lookup still runs. Only
        // an active object tagged KernelParticles can be found.
        Destroy(kernelParticles);
    }
}
