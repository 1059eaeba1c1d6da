/*
 * Runs a five-label slot reel popup. Opening fades in the mask, scales the panel up and copies the
 * labels' positions, and Update then scrolls the labels down, wrapping each one back to the top.
 * The state field sequences the reel: -1 before opening, 0 while spinning or slowing, 1 while
 * snapping and 2 once stopped. Stop presses go through OnClickStop0, and closing plays the scale
 * tween backwards.
 */
using UnityEngine;
using System.Collections;

public class csPetEffLottery : MonoBehaviour {

    public TweenScale ts;

    public UILabel[] label = new UILabel[5];
    public UIPanel slotPanel;
    public UISprite sprite_mask;

    /// <summary>
    /// Working copies of the label positions. Update edits these and writes them back, so they must
    /// be recopied from the labels before scrolling resumes.
    /// </summary>
    Vector3[] pos = new Vector3[5];
    /// <summary>
    /// Index of the label tested for wrapping; it advances cyclically through 0..4.
    /// </summary>
    int lastIndex;
    bool isPressStop;
    float stopTime, speed;
    int selIndex, state;
    private bool m_bIsOpenScale;

    // Use this for initialization
    void Start()
    {
        state = -1;
        slotPanel.gameObject.SetActiveRecursively(false);
        ts = slotPanel.transform.GetComponent<TweenScale>();
        sprite_mask.alpha = 0;
        slotPanel.gameObject.SetActiveRecursively(false);
    }

    public void initPanel(int index)
    {
        StartCoroutine(startOpen());
    }

    IEnumerator startOpen()
    {
        yield return new WaitForEndOfFrame();
        slotPanel.gameObject.SetActiveRecursively(true);
        setSlotPanel();

        TweenAlpha.Begin(sprite_mask.gameObject, 0.3f, 1).method = UITweener.Method.EaseInOut;
        m_bIsOpenScale = true;
        ts.Play(m_bIsOpenScale);
    }
    IEnumerator startClose()
    {
        yield return new WaitForEndOfFrame();

        TweenAlpha.Begin(sprite_mask.gameObject, 0.3f, 0).method = UITweener.Method.EaseInOut;

        m_bIsOpenScale = false;
        ts.Play(m_bIsOpenScale);
    }

    public void endScale()
    {
        // Destroys the popup only when the last scale play was the closing direction, so this does
        // nothing after opening.
        if (m_bIsOpenScale == false) Destroy(this.gameObject);
    }

    public void OnClickClose()
    {
        StartCoroutine(startClose());
    }

    public void setSlotPanel()
    {
        isPressStop = false;
        for (int i = 0; i < 5; i++)
        {
            pos[i] = label[i].transform.localPosition;
        }
        lastIndex = 0;
        state = 0;
    }

    private void Update()
    {
        if (state == 0)
        {
            if (isPressStop)      // 멈춤 버튼 눌렸다면 점점 느려짐..
            {
                stopTime += Time.deltaTime;
                if (stopTime >= 0.1f)
                {
                    // Each 0.1 s of stopping takes 0.3 off the per-frame step, so from 12 the reel
                    // halts after 40 cuts, about 4 s.
                    speed -= 0.3f;
                    if (speed < 0) speed = 0;
                    stopTime = 0;
                }
            }
            else
            {
                speed = 12;
            }

            // 전부 이동시킴..
            for (int i = 0; i < 5; i++)
            {
                pos[i].y -= speed;
                label[i].transform.localPosition = pos[i];
            }

            // 라벨 1개가 영역벗어났는지 검사하여 변경
            if (pos[lastIndex].y <= -40.0f - 66.0f)
            {
                int i = (lastIndex + 4) % 5;
                pos[lastIndex].y = pos[i].y + 42.0f;
                label[lastIndex].transform.localPosition = pos[lastIndex];

                lastIndex = (lastIndex + 1) % 5;
            }

            // 정지상태라면 위치보정..
            if (speed == 0)
            {
                // Picks the label with the smallest |y| and shifts all five by its y so that it
                // lands on 0. The tween time is |y|/50, so y = 21 takes 0.42 s.
                float less = 10000;
                float curLess = 0;
                for (int i = 0; i < 5; i++)
                {
                    curLess = Mathf.Abs(pos[i].y);
                    if (curLess < less)
                    {
                        less = curLess;
                        selIndex = i;
                    }
                }
                less = pos[selIndex].y;
                float time = Mathf.Abs(less) / 50.0f;   // 보정 속도 50.0
                for (int i = 0; i < 5; i++)
                {
                    pos[i].y = pos[i].y - less;
                    TweenPosition.Begin(label[i].gameObject, time, pos[i]).method = UITweener.Method.EaseInOut;
                }

                state = 1;
            }
        }
        else if (state == 1)
        {
            // The reel stays in state 1 until the selected label's y equals exactly 0, then counts
            // as stopped and accepts a restart.
            if (label[selIndex].transform.localPosition.y == 0)
            {
                state = 2;
                isPressStop = false;
            }
        }
    }

    public void OnClickStop0() {
        // Presses are ignored while slowing. In state 2 a press rereads the positions and tracks
        // the lowest label, and Update resets the speed to 12. In any other state a press starts
        // the slowdown.
        if (isPressStop==true) return;
		if (state == 2)				// 멈춘 상태일때 누르면 출발함.
		{
            isPressStop = false;
			float topPos = 10000;
			for (int i = 0; i < 5; i++)
			{
                pos[i] = label[i].transform.localPosition;			// 지금 멈춘상태에서 위치얻어옴.
                if (pos[i].y < topPos)
				{
					topPos = pos[i].y;
					lastIndex = i;
				}
			}
            state = 0;
		}
		else
		{
            isPressStop = true;
		}
    }

    public void OnClickStop1() {
        StartCoroutine(startClose());
    }
}
