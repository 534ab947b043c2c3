using UnityEngine;
using TMPro;

public class Question : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Set the specified question.
	/// </summary>
	/// <param name="_question">Question.</param>
	public void Set(string _question) {
		// Writes into the first child's text, so the prefab must have its TextMeshPro label there.
		transform.GetChild (0).GetComponent<TextMeshProUGUI> ().text = _question;
	}
}
