// Stand-in for the app store SDK component that answers the licence messages the Intro and
// Appstore scripts send to the IntelObject (CheckApplication, UpdateStatus, StartEvent,
// FinishEvent, DisconnectFromStore). It stands for the store's licence server, which this machine
// cannot reach, so it always refuses: after a short delay it writes a refusal into the object's
// GUIText, never "Authorized Application".
using System.Collections;
using UnityEngine;

namespace AppUp
{
    public class StoreLicence : MonoBehaviour
    {
        public const string Refusal = "Not Authorized: the store could not confirm a licence for this application.";
        public float answerDelay = 1;

        IEnumerator CheckApplication() { return Refuse(); }
        IEnumerator UpdateStatus() { return Refuse(); }
        void StartEvent() { }
        void FinishEvent() { }
        void DisconnectFromStore() { }

        IEnumerator Refuse()
        {
            yield return new WaitForSeconds(answerDelay);
            guiText.text = Refusal;
        }
    }
}
