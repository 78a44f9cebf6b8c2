/*
 * Creates one copy of the assigned prefab when this component awakens.
 */
using UnityEngine;


public class init : MonoBehaviour
{

    public GameObject prefab;
	
	
	
	

	 
	
	void Awake()
	
	{
		
		Instantiate(prefab);

	}
}
