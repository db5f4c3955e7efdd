/*
 * ShowChris activates the chrisTutorials object, which the map builds inactive.
 */
using UnityEngine;

public class PlayerTutorialsController : MonoBehaviour {

	public GameObject chrisTutorials;

	public void ShowChris()
	{
		chrisTutorials.SetActive(true);
	}
}
