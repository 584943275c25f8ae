/*
 * Bridges scene code to the UnityAndroidExtras singleton. It initialises the plugin on Start and
 * forwards toast and alert requests to it. While the component is enabled, handlers attached to
 * the plugin's static events log which alert button was pressed.
 */
using System;
using UnityEngine;

public class AndroidExtras:MonoBehaviour{

    /// <summary>
    /// Subscribe OnAlertButtonClicked message on Enable
    /// </summary>
    void OnEnable()
    {
        // Pairs with the removals in OnDisable, so the static events do not keep calling this
        // component after it is disabled.
        UnityAndroidExtras.onAlertViewButtonClicked += onAlertButtonClicked;
        UnityAndroidExtras.onAlertViewNegativeButtonClicked += onAlertNegativeButtonClicked;
    }

    /// <summary>
    /// Unsubscribe OnAlertButtonClicked message on disable
    /// </summary>
    void OnDisable()
    {
        UnityAndroidExtras.onAlertViewButtonClicked -= onAlertButtonClicked;
        UnityAndroidExtras.onAlertViewNegativeButtonClicked -= onAlertNegativeButtonClicked;
    }


    // Use this for initialization
    void Start()
    {
        // Runs after OnEnable, so the button handlers are already attached when the plugin is
        // initialised.
        UnityAndroidExtras.instance.Init();
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void showToast(String text)
    {
        UnityAndroidExtras.instance.makeToast(text, 1);

    }


    public void showAlertDialog(String alertText, String okText)
    {
        UnityAndroidExtras.instance.alert(alertText, okText);
    }

    public void showAlertDialog(String alertText, String okText, String cancelText)
    {
        UnityAndroidExtras.instance.alert(alertText, okText, cancelText);
    }


    public void onAlertButtonClicked()
    {
        Debug.Log("positive clicked");

    }

    public void onAlertNegativeButtonClicked()
    {
        Debug.Log("negative clicked");

    }

}
