/*
 * Shows the number of pending requests as a badge that is hidden at zero or below. Start reads the
 * count once, and the listener added in OnEnable and removed in OnDisable refreshes it on each
 * update from RequestsManager.
 */
using UnityEngine;

public class CounterRequests : MonoBehaviour
{
    public Transform counterParent;
    public UILabel counterLabel;
    void Start()
    {
        onRequestsUpdated();
    }

    void OnEnable()
    {
        RequestsManager.Instance.signalOnRequestUpdated.AddListener(onRequestsUpdated);
    }

    void OnDisable()
    {
        RequestsManager.Instance.signalOnRequestUpdated.RemoveListener(onRequestsUpdated);
    }

    void onRequestsUpdated()
    {
        int count = RequestsManager.Instance.getRequestQuantity();
        setCount(count);
    }

    void setCount(int count)
    {
        if (count <= 0)
        {
            counterParent.gameObject.SetActive(false);
        }
        else
        {
            counterParent.gameObject.SetActive(true);
            counterLabel.text = count.ToString();
        }
    }
}
