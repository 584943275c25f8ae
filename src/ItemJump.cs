/*
 * Makes a UI image hop repeatedly around its starting anchored position while the object is
 * enabled. OnEnable restores the position and rotation and starts the Jump coroutine. Each cycle
 * of the coroutine tweens the image up to a random peak and back down with a shake, and OnDisable
 * stops the loop and kills the tweens.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ItemJump : MonoBehaviour {
    Image image;
    Vector2 startPos;

    bool isOn;
    public float minTimeJump = 0.5f;
    public float maxTimeJump = 1;
    public float minDistanceJump = 100;
    public float maxDistanceJump = 300;
    public float offset = 30;
    private void OnEnable() {
        // Caches the image and its first position only once, so every later enable returns the
        // image to that original spot.
        if (image == null) {
            image = GetComponent<Image>();
            startPos = image.rectTransform.anchoredPosition;
        }
        image.rectTransform.anchoredPosition = startPos;
        image.rectTransform.rotation = Quaternion.identity;
        isOn = true;
        StartCoroutine("Jump");
    }

    private IEnumerator Jump() {
        while (isOn) {
            // One random value sets duration, sideways drift and height together. With the
            // defaults and 0.5, a 0.75 s jump rises 200 units and lands 30 units to one side of
            // the start.
            float kRandom = Random.value;
            float timeAnima = Mathf.Lerp(minTimeJump, maxTimeJump, kRandom);
            float offsetJump = Mathf.Lerp(0, offset, kRandom) * (Random.value > 0.5f ? 1 : -1);
            float timeJ = timeAnima / 2f;
            float heightJump = Mathf.Lerp(minDistanceJump, maxDistanceJump, kRandom);
            image.rectTransform.DOAnchorPos(startPos + Vector2.right * offsetJump + Vector2.up * heightJump, timeJ).SetEase(Ease.OutCirc);
            image.rectTransform.DOShakeRotation(timeJ, new Vector3(30,30,45), 1, 90, false);
            yield return new WaitForSeconds(timeJ);
            // Landing is measured from startPos, not from the current spot, so hops never drift
            // further than 2 × offset away.
            image.rectTransform.DOAnchorPos(startPos + Vector2.right * offsetJump * 2, timeJ).SetEase(Ease.InCirc);
            image.rectTransform.DOShakeRotation(timeJ, new Vector3(20, 20, 45), 1, 90, false);
            yield return new WaitForSeconds(timeAnima - timeJ);
        }
    }

    private void OnDisable() {
        isOn = false;
        StopCoroutine("Jump");
        image.rectTransform.DOKill();
    }
}
