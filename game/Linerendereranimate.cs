/*
 * Adds an additive-shaded LineRenderer fading from c1 to c2, then every frame scatters all its
 * points randomly, giving a jittering line.
 */
using UnityEngine;

public class Linerendereranimate : MonoBehaviour {
	
	public Color c1 = Color.yellow;
	public Color c2 = Color.red;
	public int lengthOfLineRenderer = 20;
	
	void Start() {
		LineRenderer lineRenderer = gameObject.AddComponent<LineRenderer>();
		lineRenderer.material = new Material(Shader.Find("Particles/Additive"));
		lineRenderer.SetColors(c1, c2);
		lineRenderer.SetWidth(0.2f, 0.2f);
		lineRenderer.SetVertexCount(lengthOfLineRenderer);
	}	
	
	void Update() {
		LineRenderer lineRenderer = (LineRenderer)GetComponent(typeof(LineRenderer));
		for (int i = 0; i < lengthOfLineRenderer; i++) {
			// Integer Random.Range excludes its max, so x and y fall in 0–79 and z in -10–9.
			var detailedPoint = new Vector3(Random.Range(0, 80), Random.Range(0, 80), Random.Range(-10, 10));
			lineRenderer.SetPosition(i, detailedPoint);
		}
	}
	
}
