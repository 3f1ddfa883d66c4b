/*
 * Exposes a string-message handler for memory warnings that does nothing.
 */
using UnityEngine;

public class MemoryManager : MonoBehaviour
{
	public void ReceivedMemoryWarning(string message)
	{
	}
}
