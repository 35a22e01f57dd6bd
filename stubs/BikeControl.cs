// Stand-in for the bike's physics controller on the car: it only holds the inputs that the touch
// buttons write; the physics that reads them is the engine's and is not run here.
using UnityEngine;

public class BikeControl : MonoBehaviour
{
    public float accelFwd;
    public float accelBack;
    public float steerAmount;
}
