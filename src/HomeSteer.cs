/*
 * Empty component with no behaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class HomeSteer : MonoBehaviour
{
	// ATRIBUTOS
	
	// METODOS
	
	void Start()
	{
	}
	
	void Update()
	{
	}
}
