/*
 * Scales each drag by DragProportion, so 0.5 turns a 10-unit drag into 5, and shifts the clip
 * offset the opposite way.
 */
using UnityEngine;

public class jalteNorScrollView : UIScrollView 
{
	public float DragProportion = 1.0f;
	public override void MoveRelative (Vector3 relative)
	{
		relative = new Vector3( relative.x * DragProportion, relative.y * DragProportion , relative.z );
		mTrans.localPosition += relative;
		
		Vector2 co = mPanel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		mPanel.clipOffset = co;
		UpdateScrollbars(false);
	}
}
