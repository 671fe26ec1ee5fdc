/*
 * Timeline marker with no data of its own, made serializable so timelines can store it.
 */
using UnityEngine;
using UnityEngine.Timeline;

using System;
[Serializable]
public class AttackMarker : Marker
{
	public AttackMarker()
	{
		
	}
}
