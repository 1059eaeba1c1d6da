/*
 * Pooled variant of the ScriptData player. Sprites come from the PoolManager's scriptSprite2Pool
 * and go back there, and this object returns to scriptEx2Pool when a delete-on-end run finishes.
 * init copies the node data, resolves the #item and #pet placeholders, and resets state that a
 * reused object may carry. startAni or startAniEndHide then runs the frame coroutine that drives
 * every csScriptSprite2.
 */
using UnityEngine;
using System.Collections;

public class csGsScriptExData2 : MonoBehaviour
{
	System.Collections.Generic.List<csScriptSprite2> node = new System.Collections.Generic.List<csScriptSprite2>();	
	int node_count = 0;	
	public int m_iMaxFrame = 0;
	
	bool m_bIsPlaying = false;
	public int frame;
	
	float m_fTimePerFrame = 0.0f;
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
		// Reset here as well as in Start, since init can run again on a reused object after Start
		// has already run once.
		m_bIsMiirror = false;
		node_count = sData.node_count;
		m_iMaxFrame = sData.m_iMaxFrame;
		
		float z = 0f;
		// node[i] indexing assumes the list is empty on entry, as it is on a fresh object or after
		// RemoveNodeItem.
		for(int i=0; i<=node_count; i++)
		{
			csScriptSprite2 clone_node = Singleton<PoolManager>.Instance.scriptSprite2Pool.NewItem().GetComponent<csScriptSprite2>();
			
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
			
			node[i].clipPos = sData.node[i].clipPos;
			node[i].anchorPos = sData.node[i].anchorPos;
			node[i].basePos = sData.node[i].basePos;
			node[i].startIndex = sData.node[i].startIndex;
			node[i].duration = sData.node[i].duration;
			
			node[i].timeLine = sData.node[i].timeLine;
			node[i].setSprite();
			
			node[i].gameObject.transform.parent = gameObject.transform;
			node[i].gameObject.transform.localPosition = new Vector3(0,0,-1);
			node[i].gameObject.SetActive(false);
			node[i].gameObject.layer = gameObject.layer;
			
			node[i].setEmptyTimeLine(z);
			z-=0.01f;

			// Pooled sprites may keep a scale from earlier use, so it is reset here.
			node[i].gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		setSpeed(24);
	}
	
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
						// Delete-on-end returns every sprite to its pool and reparents it under
						// the PoolManager so it no longer follows this object. It then clears the
						// list and returns this object to its own pool.
						m_bIsPlaying = false;
						
						for(int i=0; i<=node_count; i++)
						{
							Singleton<PoolManager>.Instance.scriptSprite2Pool.RemoveItem(node[i].gameObject);
							node[i].gameObject.transform.parent = Singleton<PoolManager>.Instance.transform;
						}
						
						node.Clear();
						
						Singleton<PoolManager>.Instance.scriptEx2Pool.RemoveItem(gameObject);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Releases the sprites the same way as the delete-on-end path, without returning this object.
	/// Call it before a later init so the list starts empty.
	/// </summary>
	public void RemoveNodeItem()
	{
		for(int i=0; i<=node_count; i++)
		{
			Singleton<PoolManager>.Instance.scriptSprite2Pool.RemoveItem(node[i].gameObject);
			node[i].gameObject.transform.parent = Singleton<PoolManager>.Instance.transform;
		}
		node.Clear();
	}
	
	public void setSpeed(int framePerSecond)
	{
		m_iFPS = framePerSecond;
		m_fTimePerFrame = 1f / m_iFPS;
	}
	
	/// <summary>
	/// isDelete has no default here; true releases the sprites and this object to the pools when a
	/// non-looping run ends.
	/// </summary>
	public void startAni(bool isLoop, bool isDelete)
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
	/// A call while playing only rewinds; otherwise a non-looping hide-at-end run starts without
	/// stopping other coroutines.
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
		// activeSelf checks only this object's own flag, not its parents'.
		if(!gameObject.activeSelf) return;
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
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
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
