/*
 * Gives a ladder's climb direction as the unit vector from downPoint to upPoint, worked out on
 * first read.
 */
using UnityEngine;

public class Ladder : MonoBehaviour {
	public GameObject upPoint,downPoint;
	Vector3 dirction=Vector3.zero;
	public void ClimbDirction(){
		dirction = (upPoint.transform.position - downPoint.transform.position).normalized;
	}
	public Vector3 Dirction{
		get{
			// The zero vector stands for not yet computed, so if both points coincide the
			// direction is recomputed on every read.
			if(dirction==Vector3.zero)
				ClimbDirction();
			return dirction;
		}
	}
}
