/*
 * Plays the same kind of sprite animation, but builds its sprites from an already parsed
 * ScriptData and resolves the #item and #pet placeholders from csCommonData. init must run before
 * startAni or startAniEndHide. The frame coroutine then pushes the shared frame to every sprite,
 * and a non-looping run can hide or destroy the object when it ends.
 */
using UnityEngine;
using System.Collections;

public class csGsScriptExData : MonoBehaviour
{
	System.Collections.Generic.List<csScriptSprite> node = new System.Collections.Generic.List<csScriptSprite>();	
	/// <summary>
	/// Index of the last sprite, taken from sData in init; loops run to i &lt;= node_count.
	/// </summary>
	int node_count = 0;
	public int m_iMaxFrame = 0;

	bool m_bIsPlaying = false;
	public int frame;

	float m_fTimePerFrame = 0.0f;
	int m_iLastTimeIndex = 0;
	int m_iFPS = 24;

	public bool m_bIsLoop = false;
	public bool m_bIsStartWithMake = false;

	public Color changeColor;

	bool m_bIsMiirror = false;

	bool m_bEndDestroy = false;
	bool m_bEndHide = false;
	
	void Start()
	{
		m_bIsMiirror = false;
	}


	public void init(ScriptData sData)
	{
 		node_count = sData.node_count;
		m_iMaxFrame = sData.m_iMaxFrame;

		// Node 0 gets z 0, and each later node gets 0.01 less.
		float z = 0f;
		for(int i=0; i<=node_count; i++)
		{
			csScriptSprite clone_node = ((GameObject)Instantiate(Resources.Load("Prefabs/pfScriptSprite"))).transform.GetComponent<csScriptSprite>();
			node.Add(clone_node);

			node[i].spriteName = sData.node[i].spriteName;
			node[i].collectionName = sData.node[i].collectionName;

			if(node[i].spriteName == "#item")
			{
				node[i].spriteName = "item" + Singleton<csCommonData>.Instance.LoadBubbleItemKind;
			}

			if(node[i].collectionName == "#pet")
			{
				node[i].collectionName = "pet" + Singleton<csCommonData>.Instance.LoadPetKind;
			}

			// Arrays are reference types, so these assignments share clipPos, anchorPos, basePos
			// and timeLine with sData. setEmptyTimeLine below therefore fills gaps in the shared
			// timeline.
			node[i].clipPos = sData.node[i].clipPos;
			node[i].anchorPos = sData.node[i].anchorPos;
			node[i].basePos = sData.node[i].basePos;
			node[i].startIndex = sData.node[i].startIndex;
			node[i].duration = sData.node[i].duration;

			node[i].timeLine = sData.node[i].timeLine;
			node[i].setSprite();

			node[i].gameObject.transform.parent = gameObject.transform;
			node[i].gameObject.transform.localPosition = new Vector3(0,0,-1);
			node[i].gameObject.active = false;
			node[i].gameObject.layer = gameObject.layer;
			
			node[i].setEmptyTimeLine(z);
			z-=0.01f;
		}
		setSpeed(24);
	}

	/// <summary>
	/// A non-looping run stops advancing at m_iMaxFrame, and the end action then hides or destroys
	/// the object. With neither flag set, the coroutine keeps waiting without drawing.
	/// </summary>
	IEnumerator frameCheck()
	{
		while(true)
		{
			yield return new WaitForSeconds(m_fTimePerFrame);

			if(m_bIsLoop)
			{
				frame = (frame + 1) % m_iMaxFrame;

				setFrame(frame);				
			}
			else
			{
				if(frame < m_iMaxFrame)
				{
					frame++;

					setFrame(frame);
				}
				else
				{
					if(m_bEndHide)
					{
						setShow(false);
						m_bIsPlaying = false;
						break;
					}
					else if(m_bEndDestroy)
					{
						m_bIsPlaying = false;
						Destroy(gameObject);
						break;
					}
				}
			}
		}
	}

	public void setSpeed(int framePerSecond)
	{
		m_iFPS = framePerSecond;
		m_fTimePerFrame = 1f / m_iFPS;
	}
	
	public void startAni(bool isLoop, bool isDelete = false)
	{
		m_bIsLoop = isLoop;
		m_bEndDestroy = isDelete;
		m_bEndHide = false;

		frame = 0;
		m_bIsPlaying = true;
		setShow(true);
		
		StopAllCoroutines();
		StartCoroutine(frameCheck());
	}

	/// <summary>
	/// While already playing, this only rewinds to frame 0 and keeps the current mode and
	/// coroutine. Otherwise it starts a non-looping run that hides at the end, without stopping
	/// other coroutines.
	/// </summary>
	public void startAniEndHide()
	{
		if(m_bIsPlaying == true)
		{
			frame = 0;
		}
		else
		{
			m_bIsLoop = false;
			m_bEndDestroy = false;
			m_bEndHide = true;

			frame = 0;
			m_bIsPlaying = true;
			setShow(true);
			
			StartCoroutine(frameCheck());
		}
	}

	public void setMirror(bool mirror)
	{
		m_bIsMiirror = mirror;
	}
	
	public void setFrame(int frame)
	{
		if(!gameObject.active) return;
		if(frame >= m_iMaxFrame)
			frame = m_iMaxFrame-1;		
			
		Vector3 tempV3 = gameObject.transform.localScale;
		if(m_bIsMiirror)
		{
			tempV3.x = -tempV3.x;
			transform.localScale = tempV3;
		}
		
		for(int i=0; i<=node_count; i++)
		{
			node[i].setFrame(frame);
		}
		
		if(m_bIsMiirror)
		{
			tempV3.x = -tempV3.x;
			transform.localScale = tempV3;
		}
	}
	
	public void setShow(bool isShow)
	{
		if(isShow == false)
		{
			gameObject.SetActiveRecursively(false);
		}
		else
		{
			// Only the root is activated; each sprite activates itself in its own setFrame when
			// the frame falls in its range.
			gameObject.active = true;
			setFrame(frame);
		}	
	}

	public bool getIsEndAni()
	{
		if(!m_bIsLoop && m_bIsPlaying && frame == m_iMaxFrame)
			return true;
		
		return false;
	}

	public void setColor(Color color)
	{
		changeColor = color;
		
		for(int i=0; i<=node_count; i++)
		{
			node[i].setColor(changeColor);
		}		
	}
}
