using UnityEngine;

public class DrawLine : MonoBehaviour 
{
	public Color c1 = Color.yellow;
	public Color c2 = Color.red;
	public int lengthOfLineRenderer = 20;

	private float time;
	private Vector3 pos;
	
	void Start()
	{
		LineRenderer lineRenderer = gameObject.AddComponent<LineRenderer>();
		lineRenderer.material = new Material(Shader.Find("Particles/Additive"));
		lineRenderer.SetColors(c1, c2);
		lineRenderer.SetWidth(0.2f,0.2f);
		lineRenderer.SetVertexCount(lengthOfLineRenderer);
		pos = new Vector3(0, 1, 0);//createing a vector3 with y as 1
		lineRenderer.SetPosition(0, pos);//assigning the first position to that vector3
	}	
	
	void Update()
	{	
		LineRenderer lineRenderer = GetComponent<LineRenderer>();
		int i = 0;
		// The 0.001 scale makes time grow by 0.001 per second of play.
		time += Time.deltaTime * 0.001f;//caculating the time passed
		while (i < lengthOfLineRenderer)//looping for the repetation of positions
		{
			// pos is never reset, so each frame carries on from the last point; consecutive points
			// lie time apart along x, and the whole line drifts right.
			pos += new Vector3(time, 0, 0);
			lineRenderer.SetPosition(i, pos);
			i++;
		}		
	}
}
