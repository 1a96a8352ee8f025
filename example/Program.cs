using System;

// L'avvio: costruisce la scena, poi legge un comando per riga fino a quit o alla fine dell'input.
var scena = new Scena();
Console.WriteLine(scena.Schermo());
string riga;
while ((riga = Console.ReadLine()) != null && riga.Trim() != "quit") {
	Console.WriteLine("> " + riga);
	Console.WriteLine(scena.Esegui(riga) ?? scena.Schermo());
}
