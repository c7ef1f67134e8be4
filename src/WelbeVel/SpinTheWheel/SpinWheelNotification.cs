/*
 * Shows a wheel's spin count in a text, red when the count is at or below zero, and can hide an
 * object when no spins remain. It subscribes to OnSpinChanged only while enabled, so it refreshes
 * on each count change, and unsubscribes on disable so handlers do not pile up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.SpinTheWheel
{
    public class SpinWheelNotification : MonoBehaviour
    {
        public Text NotificationText;
        public GameObject NotificationObject;

        public SpinTheWheelBase SpinTheWheelObject;
        public bool HideIfZero;

        public Color NormalColor = Color.white;
        public Color EmptyColor = Color.red;
        
        protected virtual void Awake()
        {
            // Starts the wheel's daily check from here as well; the wheel's IsInvoking guard
            // prevents a second repeat.
            SpinTheWheelObject.TryToAddFreeDailySpin();
        }
        
        protected virtual void OnEnable()
        {
            SpinTheWheelObject.OnSpinChanged += UpdateNotification;
            UpdateNotification();
        }

        protected virtual void OnDisable()
        {
            SpinTheWheelObject.OnSpinChanged -= UpdateNotification;
        }

        protected virtual void UpdateNotification()
        {
            if(NotificationText != null) 
                NotificationText.text = SpinTheWheelObject.SpinCount.ToString();
            if(NotificationText != null) 
                NotificationText.color = (SpinTheWheelObject.SpinCount <= 0 ? EmptyColor : NormalColor);
            if(NotificationObject != null && HideIfZero)
                NotificationObject.SetActive(SpinTheWheelObject.SpinCount > 0);
        }
    }
}
