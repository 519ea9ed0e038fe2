// Stand-in for Control Freak's TouchController: the on-screen controls; the game only turns them on and off.
public class TouchController : UnityEngine.MonoBehaviour { }
