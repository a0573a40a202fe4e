/*
 * Repeats a named message to sendmessageTo while this UI element is held down. Start picks the
 * message name once from the GameObject's own name. OnPointerDown sends the message immediately
 * and stamps the time. Update then resends it whenever more than delay seconds have passed,
 * re-stamping each time. Pointer up or exit clears isDown and stops the repeats.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnButtonPressed : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{

    private bool isDown = false;
    private float lastIsDownTime;
    private float delay = 0.2f;

    public GameObject sendmessageTo;

    string fangfa;
    void Start()
    {

        // Only these four object names set fangfa; any other name leaves it unset.
        if (name == "AddHitPower")
        {
            fangfa = "PowerOnButtonPressAdd";
        }
        else if (name == "RemoveHitPower")
        {

            fangfa = "PowerOnButtonPressMove";
        }
        else if (name == "AddBloodValue")
        {

            fangfa = "HealthOnButtonPressAdd";
        }
        else if (name == "RemoveBloodValue")
        {

            fangfa = "HealthOnButtonPressMove";
        }
    }


    void Update()
    {   //判断是否是holding状态，判断按下的时间差是否大于delay时间
        // With delay 0.2, pressing at t=1.0 sends once at once and again on the first frame after
        // 1.2. Each later repeat waits from the time of the previous send.
        if (isDown && Time.time - lastIsDownTime > delay)
        {
            Debug.Log("长按");
            //执行持续按下的时候要执行的方法

            sendmessageTo.SendMessage(fangfa);

            //保留最后一次监测到的时间
            lastIsDownTime = Time.time;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {//进入按下监测
        isDown = true;
        lastIsDownTime = Time.time;

        sendmessageTo.SendMessage(fangfa);
    }

    public void OnPointerUp(PointerEventData eventData)
    {//松手
        isDown = false;
    }

    /// <summary>
    /// Exit also clears isDown, so dragging off the button ends the repeats even if the pointer is
    /// never released over it.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {//滑出
        isDown = false;
    }
}
