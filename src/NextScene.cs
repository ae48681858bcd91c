/*
 * Holds only a scene name in a public field and has no behaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextScene : MonoBehaviour {

	public string Name;

}
