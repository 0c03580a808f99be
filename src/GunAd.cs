/*
 * Empty component: its Start and Update do nothing.
 */
using UnityEngine;

public class GunAd : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
		
	}
}
