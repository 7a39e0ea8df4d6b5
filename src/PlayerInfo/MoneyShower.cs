/*
 * Shows one Money value as text, with its icon when an image is assigned, and updates the text
 * from OnParamChanged events for that type until the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PlayerInfo {
public class MoneyShower : MonoBehaviour {
    [SerializeField] Image icon;
    [SerializeField] Text count;
    [SerializeField] Money.Param type;

    void Start()
    {
        Money.OnParamChanged.AddListener(Refresh);
        count.text = Money.Get(type).ToString();

        if(icon != null)
        {
            icon.sprite = MoneyIconList.GetIcon(type);
        }
    }

    void Refresh(Money.Param paramType, int value)
    {
        if(paramType != type) return;

        count.text = value.ToString();
    }

    void OnDestroy()
    {
        Money.OnParamChanged.RemoveListener(Refresh);
    }
}
}
