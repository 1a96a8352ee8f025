// Stand-in per Unity Ads (UnityEngine.Advertisements): nessuna pubblicità viene mostrata. È sempre pronta,
// e Show risponde con l'esito che l'host sceglie in Advertisement.esito (Finished se nessuno lo cambia).
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		// Lato host: l'esito del prossimo video.
		public static ShowResult esito = ShowResult.Finished;

		public static bool IsReady(string placementId) => true;

		public static void Show(string placementId, ShowOptions showOptions) => showOptions.resultCallback?.Invoke(esito);
	}
}
