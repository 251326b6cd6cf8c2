using UnityEngine;
using System.Collections;

/// <summary>
/// Shows one numbered question at a time and reports the first listed number key pressed through
/// a callback.
/// </summary>
public class GUIChoiceRequest : MonoBehaviour {

    public delegate void ChoiceCallback(int returnCode);

    private int choiceCount = 0;

    private ChoiceCallback callback;

    private static KeyCode[] keyNumbers = new KeyCode[] { KeyCode.Alpha0,
                                                          KeyCode.Alpha1,
                                                          KeyCode.Alpha2,
                                                          KeyCode.Alpha3,
                                                          KeyCode.Alpha4,
                                                          KeyCode.Alpha5,
                                                          KeyCode.Alpha6,
                                                          KeyCode.Alpha7,
                                                          KeyCode.Alpha8,
                                                          KeyCode.Alpha9 };

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
        // Does nothing while no question is open, and ignores keys after the first answer until
        // the next query resets the state.
        if (choiceCount == 0 || userChoice != -1) {
            return;
        }

        // The index equals the key's digit, so Alpha1 returns 1. Only the listed numbers, 1 to
        // choiceCount, are accepted.
        for (int i = 1; i <= choiceCount && i < keyNumbers.Length; ++i) {
            if (Input.GetKeyDown(keyNumbers[i])) {
                userChoice = i;

                if (callback != null) {
                    callback(userChoice);
                }
                return;
            }
        }
	}


    void OnGUI() {
        if (choiceCount != 0 && userChoice == -1) {
            GUILayout.Label(requestText);
        }
    }

    private void reset() {
        choiceCount = 0;        
        userChoice = -1;
        requestText = string.Empty;
    }

    /// <summary>
    /// Replaces any pending question, and its callback is dropped.
    /// </summary>
    public void QueryForUserInput(string descText, ArrayList choices, ChoiceCallback callback) {
        this.reset();

        requestText = descText + "\n";

        for (int i = 0; i < choices.Count; ++i) {
            requestText += "\n" + (i + 1) + ". " + choices[i];
        }

        this.callback = callback;

        // Setting choiceCount last opens the question. With an empty list it stays closed and no
        // key is read.
        choiceCount = choices.Count;
    }

    private int userChoice = -1;

    private string requestText = string.Empty;

    public int GetQueryResult() {
        return userChoice;
    }
}
