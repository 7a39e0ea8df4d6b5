/*
 * Keeps the button active only for users PolicyChecker reports as EU; clicking opens the policy
 * dialog and logs the value its callback receives.
 */
using UnityEngine;

public class ConsentButton : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActive(PolicyChecker.IsEuUser());
    }

    public void ShowConsentDialog()
    {
        PolicyChecker.ShowDialog(true, res =>
        {
            Debug.Log("On policy close: " + res);
        });
    }
}
