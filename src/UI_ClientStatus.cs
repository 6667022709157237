/*
 * Shows a status panel while a match is loading or waiting for clients, and hides it when a round
 * starts or the match ends. Other code reaches it through the static instance to call
 * SetClientStatusEnabled. The hide calls come from EventManager events subscribed in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ClientStatus : MonoBehaviour
{
    [System.NonSerialized]
    public static UI_ClientStatus instance;

    private GameObject container;
    private Text tMessage;

    private void Awake()
    {
        instance = this;

        this.ClientStatusAwake();
        this.EventsAwake();
    }

    private void EventsAwake()
    {
        // Handlers are added once in Awake; this class never removes them.
        EventManager.RoundStartEvent += this.OnRoundStart;
        EventManager.MatchEndEvent += this.OnMatchEnd;
    }

    private void OnRoundStart()
    {
        container.SetActive(false);
    }

    private void OnMatchEnd()
    {
        container.SetActive(false);
    }

    private void ClientStatusAwake()
    {
        this.container = transform.Find("Container").gameObject;
        this.tMessage = transform.Find("Container/Panel/T_Message").GetComponent<Text>();
    }

    /// <summary>
    /// Shows or hides the panel; the message below is set in both cases.
    /// </summary>
    public void SetClientStatusEnabled(bool _enabled)
    {
        this.container.SetActive(_enabled);

        // Single-player and tutorial get the loading text; every other network state gets the
        // waiting text.
        if (NetworkManager.NetworkState == NetworkState.SinglePlayer || NetworkManager.NetworkState == NetworkState.Tutorial)
        {
            this.tMessage.text = "LOADING MAP/PLAYERS";
        }
        else
        {
            this.tMessage.text = "WAITING FOR CLIENTS";
        }

    }
}
