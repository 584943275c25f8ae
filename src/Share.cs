using System;
using System.Collections;
using System.IO;
using UnityEngine;

// Captures the screen, or a part of it, to a PNG file at the end of the frame, then shares or saves it.
public class Share : MonoBehaviour {
	public void OnShareTextWithImage(string text, string imageName, RectTransform rect)
	{
		StartCoroutine(capture(rect.rect, Application.temporaryCachePath, imageName + ".png", path => ShareSheet.Show(text, path)));
	}

	public void OnSaveImage(string folderName, string imageName)
	{
		Rect screen = new Rect(0, 0, Screen.width, Screen.height);
		StartCoroutine(capture(screen, Application.persistentDataPath + folderName, imageName,
			path => VToast.showEvent.OnNext(LanguageController.GetString("saved"))));
	}

	IEnumerator capture(Rect area, string folder, string fileName, Action<string> done)
	{
		yield return new WaitForEndOfFrame();
		Texture2D texture = new Texture2D((int)area.width, (int)area.height);
		texture.ReadPixels(area, 0, 0);
		texture.Apply();
		Directory.CreateDirectory(folder);
		string path = Path.Combine(folder, fileName);
		File.WriteAllBytes(path, texture.EncodeToPNG());
		done(path);
	}
}
