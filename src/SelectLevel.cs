/*
 * Logs the object's name whenever it receives an OnClick call.
 */
using UnityEngine;

public class SelectLevel : MonoBehaviour 
{
	public void OnClick () {
		Debug.Log("OnClick " + name);
	}
}
