/*
 * Lets the player draw with the left mouse button. While the button is held, a particle follows
 * the point where the cursor ray hits scene geometry, and GestureSystem records the stroke. On
 * release, the recognized gesture spawns the Circle or Square prefab at Spawn.
 */
using UnityEngine;

public class GameDemo : MonoBehaviour {

    public GestureSystem GS;
    public GameObject Circle;
    public GameObject Square;

    public Transform Spawn;

    public GameObject ParticlePrefab;
    GameObject ParticleInst;

    void Start () {
    }
    
    // Update is called once per frame
    void Update () 
    {
        if (ParticleInst != null)
        {
            if (Input.GetButton("Fire1"))
            {
                ParticleInst.transform.position = MouseWorldPos();
            }
        }

        // Each new press destroys the previous particle before creating a fresh one, so at most
        // one trail exists at a time.
        if (Input.GetButtonDown("Fire1"))
        {
            if (ParticleInst != null)
            {
                Destroy(ParticleInst);
            }
            ParticleInst = Instantiate(ParticlePrefab, MouseWorldPos(), Quaternion.identity) as GameObject;
            GS.StartMouseRecord();
        }

        if (Input.GetButtonUp("Fire1"))
            GS.StopMouseRecord();

        // GetCurrentGesture returns a name only once per recognition and "none" afterwards, so
        // each stroke spawns at most one object.
        string GestureOutput = GS.GetCurrentGesture();
        if (GestureOutput == "Circle")
            GameObject.Instantiate(Circle, Spawn.position, Quaternion.identity);
        else if (GestureOutput == "Square")
            GameObject.Instantiate(Square, Spawn.position, Quaternion.identity);	
	}

    void OnGUI()
    {
        GUILayout.Label("Draw a Circle or a Square while holding the left MouseButton");
    }

    private Vector3 MouseWorldPos()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // When the ray hits nothing within 2000 units, the world origin is used instead.
        if (Physics.Raycast(ray.origin, ray.direction, out hit, 2000f))
            return hit.point;
        return Vector3.zero;
    }
}
