/*
 * Drags a target object with the left mouse button, wherever the press lands on screen. A press
 * records the grab offset through MyMouseDown; while the button is held, MyMouseDrag moves the
 * object to the cursor each frame, on whichever of x and y are enabled.
 */
using UnityEngine;

public class ObjectDrag : MonoBehaviour {
	
	public GameObject dragObj;
	public bool xOn = true;
	public bool yOn = true;
	

	
 	private Vector3 screenPoint;
    private Vector3 offset;	
	
	private Vector3 currentScreenPoint;
    private Vector3 currentPosition;
	
	private bool touchFlug = false;
	
	// Update is called once per frame
	public virtual void Update () {
		
		
		if(Input.GetMouseButtonDown(0))
		{
			touchFlug = true;
        	MyMouseDown();
		}
		if(Input.GetMouseButtonUp(0))
		{
			touchFlug = false;
		}
		
		if(touchFlug)
		{
        	MyMouseDrag();
		}
		
	}
	
	
	public virtual void MyMouseDown(){
		
		screenPoint = Camera.main.WorldToScreenPoint(dragObj.transform.position);
        // The cursor is projected at the object's own screen depth, and the stored gap keeps the
        // grab point fixed so the object doesn't jump onto the cursor.
        offset = dragObj.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
		
	}
	
	public virtual void MyMouseDrag(){
		

		currentScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        currentPosition = Camera.main.ScreenToWorldPoint(currentScreenPoint) + offset;
		// Each axis is written separately, so a disabled axis keeps its current value.
		if(xOn)
		{
			Vector3 xPos = dragObj.transform.position;
			xPos.x = currentPosition.x;
			dragObj.transform.position = xPos;
		}
		if(yOn)
		{
			Vector3 yPos = dragObj.transform.position;
			yPos.y = currentPosition.y;
			dragObj.transform.position = yPos;
		}
	}
}
