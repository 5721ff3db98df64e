// Stand-in for a third-party third-person camera asset; nothing of it is called.
using UnityEngine;

public class vThirdPersonCamera : MonoBehaviour { }
