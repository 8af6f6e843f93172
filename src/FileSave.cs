/*
 * Keeps the high score and the game count as two lines of save.txt under the persistent data path.
 * Awake loads them if the file exists, and Save overwrites both.
 */
using UnityEngine;
using System.IO;

public class FileSave : MonoBehaviour
{
	public int highScore;
	public int numGames;

	void Awake ()
	{
		if (File.Exists (FileName ())) {
			string[] lines = File.ReadAllLines (FileName ());
			highScore = int.Parse (lines [0]);
			numGames = int.Parse (lines [1]);
		}
	}

	public void Save ()
	{
		File.WriteAllLines (FileName (), new string[] { highScore.ToString (), numGames.ToString () });
	}

	string FileName ()
	{
		return Path.Combine (Application.persistentDataPath, "save.txt");
	}
}
