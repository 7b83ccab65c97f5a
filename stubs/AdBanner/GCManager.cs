// Stand-in for the game-services manager component that GameControl.gc is typed as; the game never calls it.
using UnityEngine;

public class GCManager : MonoBehaviour { }
