/*
 * Component storing two endpoint positions, p0 and p1, for a line.
 */
using UnityEngine;

public class Line : MonoBehaviour 
{
	public Vector3 p0;
	public Vector3 p1;
}
