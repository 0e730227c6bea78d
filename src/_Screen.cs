/*
 * An empty component: its Awake does nothing.
 */
using UnityEngine;

public class _Screen : MonoBehaviour 
{
	void Awake()
	{
	}
}
