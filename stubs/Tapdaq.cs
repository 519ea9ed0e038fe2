// Stand-in for the Tapdaq ads SDK: it prints that ads started and with what consent; no ad is ever
// shown and nothing is paid.
public class TapdaqManager : UnityEngine.MonoBehaviour { }

public class TapdaqUIManager : UnityEngine.MonoBehaviour
{
    public void InitializeTapdaq(bool consent) => System.Console.WriteLine("Tapdaq ads started, consent: " + consent);
}
