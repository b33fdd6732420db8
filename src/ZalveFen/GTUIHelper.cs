/*
 * Converts UI positions between a transform's local space and screen pixels by walking the parent
 * chain up to the first ancestor with a Camera, using only x/y scale and position, with the screen
 * centre as origin; also finds a sibling by name.
 */
using System;
using UnityEngine;

namespace ZalveFen
{
	public class GTUIHelper
	{
		public static Transform FindBrother(Transform me, string parent, string brother)
		{
			// Searches only when the direct parent has the given name; the first matching child
			// wins.
			if((me.parent != null)&&(me.parent.name.CompareTo(parent)==0))
			{
				foreach(Transform t in me.parent)
				{
					if( t.name.CompareTo(brother)==0 )
					{
						return t;
					}
				}
			}
			return null;
		}

		public static Vector2 LocalPosToScreen( Transform item )
		{
			Vector3 pos = item.localPosition;
           	for (Transform o = item; o.parent != null && o.parent.GetComponent<Camera>()==null; o = o.parent)
           	{
				// Example: local (10,0) under a parent scaled 2 at (5,0) becomes (25,0).
				pos = new Vector3(pos.x*o.parent.localScale.x, pos.y*o.parent.localScale.y,0)+o.parent.localPosition;
			}
           	return new Vector2(pos.x+Screen.width/2, pos.y+Screen.height/2);
		}
		
		public static Vector3 ScreenPosToLocal( Transform item, Vector2 screen )
		{	
			Vector3 pos = new Vector3(screen.x-Screen.width/2,screen.y-Screen.height/2,0);
			
			Transform trans = item;
			BetterList<Transform> path = new BetterList<Transform>();
			do
			{
				path.Add(trans);
				trans = trans.parent;
			}while(trans!=null && trans.GetComponent<Camera>()==null);
			
			// Skips path[0], the item itself, and undoes parents outermost first, reversing
			// LocalPosToScreen.
			for(int i=path.size-1;i>0;i--)
			{
				trans = path[i];
				pos -= trans.localPosition;
				pos = new Vector3(pos.x/trans.localScale.x, pos.y/trans.localScale.y,0);
			}
			
			return pos;
		}
	}
}
