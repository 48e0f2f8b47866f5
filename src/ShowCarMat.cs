/*
 * Holds an array of materials set in the inspector.
 */
using UnityEngine;

public class ShowCarMat : MonoBehaviour 
{
	public Material[] mats;
	
}
