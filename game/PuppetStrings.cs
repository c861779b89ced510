/*
 * Draws four lines, like puppet strings, from the hero's elbows and knees up to anchor points
 * above this object, and refreshes them every frame. Start creates one child object with a
 * LineRenderer for each joint and gives all four the same width and material; Update then calls
 * Strings, which moves the two ends of each line. Each upper end sits 80 units above this object
 * and takes the z of its own joint; the knee anchors are also shifted 15 units along x. The four
 * joint transforms must be assigned, since Strings reads them every frame.
 */
using System;

[Serializable]
public class PuppetStrings : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform heroLeftElbow;
	public UnityEngine.Transform heroRightElbow;
	public UnityEngine.Transform heroLeftKnee;
	public UnityEngine.Transform heroRightKnee;
	/// <summary>
	/// Created in Start, so Strings depends on Start having run first.
	/// </summary>
	private UnityEngine.LineRenderer heroStringLeftElbow;
	private UnityEngine.LineRenderer heroStringRightElbow;
	private UnityEngine.LineRenderer heroStringLeftKnee;
	private UnityEngine.LineRenderer heroStringRightKnee;
	public UnityEngine.Material lineMaterial;
	/// <summary>
	/// Used as both the start and end width of every line.
	/// </summary>
	public float lineSize;
	
	public void Start()
	{
		var leftElbowObject = new UnityEngine.GameObject("LeftElbowStringObject");
		var rightElbowObject = new UnityEngine.GameObject("RightElbowStringObject");
		var leftKneeObject = new UnityEngine.GameObject("LeftKneeStringObject");
		var rightKneeObject = new UnityEngine.GameObject("RightKneeStringObject");
		heroStringLeftElbow = ((UnityEngine.LineRenderer)(leftElbowObject.AddComponent(typeof(UnityEngine.LineRenderer))));
		heroStringRightElbow = ((UnityEngine.LineRenderer)(rightElbowObject.AddComponent(typeof(UnityEngine.LineRenderer))));
		heroStringLeftKnee = ((UnityEngine.LineRenderer)(leftKneeObject.AddComponent(typeof(UnityEngine.LineRenderer))));
		heroStringRightKnee = ((UnityEngine.LineRenderer)(rightKneeObject.AddComponent(typeof(UnityEngine.LineRenderer))));
		// Parenting only groups the string objects under this one; Strings sets their endpoints
		// from world positions each frame.
		leftElbowObject.transform.parent = this.transform;
		rightElbowObject.transform.parent = this.transform;
		leftKneeObject.transform.parent = this.transform;
		rightKneeObject.transform.parent = this.transform;
		heroStringLeftElbow.SetWidth(lineSize, lineSize);
		heroStringLeftElbow.material = lineMaterial;
		heroStringRightElbow.SetWidth(lineSize, lineSize);
		heroStringRightElbow.material = lineMaterial;
		heroStringLeftKnee.SetWidth(lineSize, lineSize);
		heroStringLeftKnee.material = lineMaterial;
		heroStringRightKnee.SetWidth(lineSize, lineSize);
		heroStringRightKnee.material = lineMaterial;
	}
	
	public void Update()
	{
		Strings();
	}
	
	public void Strings()
	{
		heroStringLeftElbow.SetPosition(0, heroLeftElbow.position);
		// With this object at (100, 0, 5) and the left elbow at (90, 20, 3), the line runs from
		// (90, 20, 3) up to (100, 80, 3).
		heroStringLeftElbow.SetPosition(1, new UnityEngine.Vector3(this.transform.position.x, (this.transform.position.y + 80), heroLeftElbow.transform.position.z));
		heroStringRightElbow.SetPosition(0, heroRightElbow.position);
		heroStringRightElbow.SetPosition(1, new UnityEngine.Vector3(this.transform.position.x, (this.transform.position.y + 80), heroRightElbow.transform.position.z));
		heroStringLeftKnee.SetPosition(0, heroLeftKnee.position);
		// In the same example the knee anchors sit at (115, 80, z), to the right of the elbow
		// anchors.
		heroStringLeftKnee.SetPosition(1, new UnityEngine.Vector3((this.transform.position.x + 15), (this.transform.position.y + 80), heroLeftKnee.transform.position.z));
		heroStringRightKnee.SetPosition(0, heroRightKnee.position);
		heroStringRightKnee.SetPosition(1, new UnityEngine.Vector3((this.transform.position.x + 15), (this.transform.position.y + 80), heroRightKnee.transform.position.z));
	}
	
	public void Main()
	{
		return;
	}
}
