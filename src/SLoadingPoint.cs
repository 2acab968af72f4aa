using UnityEngine;

public class SLoadingPoint : MonoBehaviour {

	private RectTransform rectComponent;

	public float rotateSpeed = 200f;

	// Use this for initialization
	void Start ()
	{
		rectComponent = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Degrees per second around Z; the default 200 is about 0.56 turns a second.
		rectComponent.Rotate(0f, 0f, rotateSpeed * Time.deltaTime);
	}
}
