/*
 * Densifies a polyline by fitting one AnimationCurve per axis, keyed by point index, and sampling
 * between neighbouring points about every segmentSize units. The input points are kept exactly and
 * in order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LineSmoother : MonoBehaviour
{	
	public static Vector3[] SmoothLine(Vector3[] inputPoints, float segmentSize)
	{
		AnimationCurve bezierPath_x = new AnimationCurve();
		AnimationCurve bezierPath_y = new AnimationCurve();
		AnimationCurve bezierPath_z = new AnimationCurve();

		Keyframe[] key_x = new Keyframe[inputPoints.Length];
		Keyframe[] key_y = new Keyframe[inputPoints.Length];
		Keyframe[] key_z = new Keyframe[inputPoints.Length];
		for (int i = 0; i < inputPoints.Length; i++)
		{
			key_x[i] = new Keyframe(i,inputPoints[i].x);
			key_y[i] = new Keyframe(i,inputPoints[i].y);
			key_z[i] = new Keyframe(i,inputPoints[i].z);
		}
		bezierPath_x.keys = key_x;
		bezierPath_y.keys = key_y;
		bezierPath_z.keys = key_z;
		
		// Smooths the tangents at every key so the sampled curve bends through the points instead
		// of meeting them at corners.
		for (int i=0; i < inputPoints.Length; i++) 
		{
			bezierPath_x.SmoothTangents(i, 0.0f);
			bezierPath_y.SmoothTangents(i, 0.0f);
			bezierPath_z.SmoothTangents(i, 0.0f);
		}

		List<Vector3> smoothedPoints = new List<Vector3>();
		
		for (int i=0; i < inputPoints.Length; i++) 
		{
			smoothedPoints.Add(inputPoints[i]);

			if(i+1 < inputPoints.Length)
			{
				float distance = Vector3.Distance(inputPoints[i], inputPoints[i+1]);
				// For example, points 1.0 apart with segmentSize 0.25 give numberPos 4 and extra
				// samples at i+0.25, i+0.5 and i+0.75. A gap shorter than twice segmentSize gives
				// numberPos 0 or 1 and adds nothing.
				int numberPos = (int)(distance / segmentSize);
				
				for (int n = 1; n < numberPos; n++)
				{
					float pos = (n / (float)numberPos) + i;
					Vector3 newPos = new Vector3(bezierPath_x.Evaluate(pos), bezierPath_y.Evaluate(pos), bezierPath_z.Evaluate(pos));
					smoothedPoints.Add(newPos);
				}
			}
		}
		
		return smoothedPoints.ToArray();
	}
}
