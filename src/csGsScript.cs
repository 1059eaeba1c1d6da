/*
 * Plays a cut-out sprite animation that is described by an XML resource. loadScript parses the
 * file into one csScriptSprite per Node element, and each sprite holds a per-frame table of
 * position, rotation, scale and alpha. A coroutine then advances a shared frame counter and pushes
 * it to every sprite. The costume numbers must be set through setHeroCos before loading, because
 * img placeholders such as #HERO_BODY become collection names while the file is parsed; the change
 * methods later swap textures on sprites that already exist. Loading happens once, guarded by
 * m_bIsLoaded, either from Start when loadWidthInit is set or lazily from startAni.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class csGsScript : MonoBehaviour
{
	/// <summary>
	/// Sprites in Node order. node_count is the index of the last one, so it is -1 while the list
	/// is empty, and every loop runs to i &lt;= node_count.
	/// </summary>
	System.Collections.Generic.List<csScriptSprite> node = new System.Collections.Generic.List<csScriptSprite>();	
	/// <summary>
	/// Tag of the element ParseXMl is visiting, which decides how that element's attributes are
	/// read.
	/// </summary>
	string current_element = null;
	int node_count = -1;
	
	/// <summary>
	/// Frame count from the Ani element's maxframe attribute. It sizes each sprite's timeline, so
	/// the Ani element must be parsed before any Node.
	/// </summary>
	public int m_iMaxFrame = 0;
	/// <summary>
	/// Timeline row chosen by the latest time attribute; the Motion, Rotation, Scale and Alpha
	/// attributes that follow it write into this row.
	/// </summary>
	int timeline_index = 0;

	bool m_bIsPlaying = false;
	public int frame;

	/// <summary>
	/// Seconds between ticks, set by setSpeed; 24 fps gives about 0.0417.
	/// </summary>
	float m_fTimePerFrame = 0.0f;
	/// <summary>
	/// Last keyed row written while parsing, copied forward when a later time leaves a gap.
	/// </summary>
	int m_iLastTimeIndex = 0;
	int m_iFPS = 24;

	public string gsFile;
	public bool m_bIsLoop = false;
	public bool m_bIsStartWithMake = false;

	public Color changeColor;

	/// <summary>
	/// Costume numbers that become collection names such as hero_3; each is -1 until setHeroCos or
	/// a change method sets it.
	/// </summary>
	int m_iHeroNum = -1;
	int m_iHatNum = -1;
	int m_iBodyNum = -1;
	int m_iMantoNum = -1;
	int m_iLegNum = -1;

	public bool m_bIsMiirror = false;

	public bool loadWidthInit;

	public bool m_bIsLoaded;

	void Start()
	{   
		// Without this flag, loading waits for startAni or an explicit loadScript call.
		if (loadWidthInit)
		{
			loadScript(gsFile);
		}
	}

	/// <summary>
	/// Ticks forever at m_fTimePerFrame. Looping wraps with modulo, so with m_iMaxFrame 10 frame 9
	/// goes to 0. Otherwise frame stops at m_iMaxFrame, one past the last index; setFrame clamps
	/// that to the last frame, and getIsEndAni reports it as the end.
	/// </summary>
	IEnumerator frameCheck()
	{
		while(true)
		{
			yield return new WaitForSeconds(m_fTimePerFrame);
			if(m_bIsLoop)
			{
				frame = (frame + 1) % m_iMaxFrame;
			}
			else
			{
				if(frame < m_iMaxFrame)
					frame++;
			}
			
			setFrame(frame);
		}
	}

	/// <summary>
	/// A new wait is created on every loop from the current m_fTimePerFrame, so a running coroutine
	/// picks up the new speed on its next tick.
	/// </summary>
	public void setSpeed(int framePerSecond)
	{
		m_iFPS = framePerSecond;
		m_fTimePerFrame = 1f / m_iFPS;
	}
	
	/// <summary>
	/// If the script is not loaded yet, this loads it first. Each call stops the running frameCheck
	/// coroutine and starts a new one.
	/// </summary>
	public void startAni(bool isLoop)
	{
		if (m_bIsLoaded == false)
			loadScript(gsFile);

		m_bIsLoop = isLoop;
		frame = 0;
		m_bIsPlaying = true;
		// Showing also draws frame 0 at once, before the first tick.
		setShow(true);

		StopAllCoroutines();
		StartCoroutine(frameCheck());
	}

	public void setMirror(bool mirror)
	{
		m_bIsMiirror = mirror;
	}

	/// <summary>
	/// Does nothing while the object is inactive. Frames past the end are clamped, e.g. frame 10
	/// with m_iMaxFrame 10 draws frame 9.
	/// </summary>
	public void setFrame(int frame)
	{
		if(!gameObject.active) return;
		if(frame >= m_iMaxFrame)
			frame = m_iMaxFrame-1;

		// With mirroring on, the x scale is negated only while the sprites update and is restored
		// afterwards, so localScale is unchanged when the call returns.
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
		// Hiding deactivates the whole hierarchy and clears the playing flag; showing reactivates
		// it and redraws the current frame.
		if(isShow == false)
		{
			gameObject.SetActiveRecursively(false);
			m_bIsPlaying = false;
		}
		else
		{
			gameObject.SetActiveRecursively(true);
			setFrame(frame);
		}	
	}

	public bool getIsPlaying()
	{
		return m_bIsPlaying;
	}

	/// <summary>
	/// True one tick after the last frame is shown, when a non-looping frame has reached
	/// m_iMaxFrame; a looping animation never ends.
	/// </summary>
	public bool getIsEndAni()
	{
		if(!m_bIsLoop && m_bIsPlaying && frame == m_iMaxFrame)
			return true;

		return false;
	}

	/// <summary>
	/// Replaces each sprite's whole color, including alpha; a later timeline alpha change rewrites
	/// only the alpha.
	/// </summary>
	public void setColor(Color color)
	{
		changeColor = color;

		for(int i=0; i<=node_count; i++)
		{
			node[i].setColor(changeColor);
		}
	}

	/// <summary>
	/// Only stores the numbers. They take effect when loadScript resolves img placeholders, so call
	/// this before loading; sprites that already exist are updated through changeHeroCos.
	/// </summary>
	public void setHeroCos(int heroNum, int hatNum, int bodyNum, int mantoNum, int legNum)
	{
		m_iHeroNum = heroNum;
		m_iHatNum = hatNum;
		m_iBodyNum = bodyNum;
		m_iMantoNum = mantoNum;
		m_iLegNum = legNum;
	}

	/// <summary>
	/// Runs once per component: it parses the XML, fills timeline gaps, sets 24 fps, and then
	/// either starts playback or hides the object.
	/// </summary>
	public void loadScript(string gsFile)
	{
		if (m_bIsLoaded == true)
			return;

		node_count = -1;
		m_bIsPlaying = false;
		
		// Resources.Load returns null for a missing resource, so the next line then throws.
		TextAsset textAsset = (TextAsset)Resources.Load(gsFile, typeof(TextAsset));
		string xml = textAsset.text;
		XMLParser parser = new XMLParser(xml);
		XMLElement document = parser.Parse();
		ParseXMl(document, 0);
		
		// Z is assigned from the last node backwards. The last node gets 0, the one before it
		// -0.01, and node 0 gets -0.01 times node_count, so nodes listed earlier get a more
		// negative z.
		float z = 0f;
		for(int i=node_count; i>=0; i--)
		{
			node[i].setEmptyTimeLine(z);
			z-=0.01f;
		}

		setSpeed(24);
	
		if( m_bIsStartWithMake)
		{
			// The flag is set before startAni so that startAni's not-loaded check does not call
			// loadScript again.
			m_bIsLoaded = true;
			startAni(m_bIsLoop);
		}
		else
		{
			// Without auto start, the object stays hidden until startAni shows it.
			setShow(false);
			m_bIsLoaded = true;
		}
	}
	
	/// <summary>
	/// Walks the XML tree depth first and reads attributes in document order, and the code depends
	/// on that order. In a Node, name must come first because it creates the sprite and advances
	/// node_count, and img, anchor and index must come before duration because duration calls
	/// setSprite. In a Timeline, time must come before the values whose row it selects.
	/// </summary>
	public void ParseXMl(IXMLNode element, int depth)
	{
		int i;
		string tab = string.Empty;
		for (i = 0; i < depth; ++i) tab += "\t";
		if(element.type == XMLNodeType.TEXT) return;
		current_element = element.value;

		// Both skews are collected across the attribute loop and applied after it, since rotation
		// depends on the two together.
		float skewX = 0f;
		float skewY = 0f;
		
		for(i=0; i < element.Attributes.Count; i++)
		{
			//동작 파일 정보
			if(current_element == "Ani")
			{
				if(element.Attributes[i].name == "maxframe"){			
					m_iMaxFrame = int.Parse(element.Attributes[i].value);
				}
			}
			
			//Node 정보 - 기본정보
			else if (current_element == "Node")
			{
				//name
				if(element.Attributes[i].name == "name")
				{	
					// A name attribute starts a new sprite; the counter advances first so that
					// node[node_count] refers to it below. Its timeline has m_iMaxFrame rows of
					// seven columns: key flag, Motion_X, Motion_Y, rotation, Scale_X, Scale_Y and
					// alpha.
					node_count++;	
					csScriptSprite clone_node = ((GameObject)Instantiate(Resources.Load("Prefabs/pfScriptSprite"))).transform.GetComponent<csScriptSprite>();
					clone_node.spriteName = element.Attributes[i].value;
					clone_node.timeLine = new float[m_iMaxFrame,7];
					clone_node.anchorPos[0] = clone_node.anchorPos[1] = 0;
					for(int j=0; j<m_iMaxFrame; j++)
					{
						// Every row starts unkeyed and stays at flag 0 until a time attribute
						// marks or fills it.
						clone_node.timeLine[j,0] = 0;
					}

					clone_node.startIndex = 0;

					node.Add(clone_node);
				}
				
				//img
				else if(element.Attributes[i].name == "img")
				{
					// The raw img value is kept in nodeName so that changeHeroCos can find
					// placeholder sprites later.
					node[node_count].nodeName = element.Attributes[i].value;
				
					// Placeholders map to hero_ plus a costume number, e.g. #HERO_BODY with body
					// number 3 gives hero_3. #GIMIC maps to a fixed collection, and any other
					// value is used as the collection name as it is.
					if(element.Attributes[i].value == "#HERO_BODY")
					{
						node[node_count].collectionName = "hero_"+m_iBodyNum;
					}
					else if(element.Attributes[i].value == "#HERO_HAND")
					{
						node[node_count].collectionName = "hero_"+m_iHeroNum;
					}
					else if(element.Attributes[i].value == "#HERO_HAT")
					{
						node[node_count].collectionName = "hero_"+m_iHatNum;
					}
					else if(element.Attributes[i].value == "#head_ice")
					{
						node[node_count].collectionName = "hero_"+m_iHeroNum;
					}
					else if(element.Attributes[i].value == "#HERO_HEAD")
					{
						node[node_count].collectionName = "hero_"+m_iHeroNum;
					}
					else if(element.Attributes[i].value == "#HERO_LEG")
					{
						node[node_count].collectionName = "hero_"+m_iLegNum;
					}
					else if(element.Attributes[i].value == "#HERO_MANTO")
					{
						node[node_count].collectionName = "hero_"+m_iMantoNum;
					}
					else if(element.Attributes[i].value == "#HERO_EYE")
					{
						node[node_count].collectionName = "hero_"+m_iHeroNum;
					}
					else if(element.Attributes[i].value == "#swing")
					{
						node[node_count].collectionName = "hero_"+m_iHeroNum;
					}
					else if(element.Attributes[i].value == "#GIMIC")
					{
						node[node_count].collectionName = "gimic_1";
					}
					else
					{
						node[node_count].collectionName = element.Attributes[i].value;
					}
				}
				
				//clip
				else if(element.Attributes[i].name == "clip")
				{
					// The first four comma-separated parts are parsed as integers; fewer than four
					// parts throws IndexOutOfRangeException.
					string[] seperator = element.Attributes[i].value.Split(new char[] {','});
					
					for(int j=0; j<4; j++)
					{
						node[node_count].clipPos[j] = int.Parse(seperator[j]);
					}
				}
				
				//anchor
				else if(element.Attributes[i].name == "anchor")
				{
					// A nonzero anchor also stops setSprite from adding the _lt suffix.
					string[] seperator = element.Attributes[i].value.Split(new char[] {','});
					
					for(int j=0; j<2; j++)
					{
						node[node_count].anchorPos[j] = int.Parse(seperator[j]);
					}
				}
				
				//position
				else if(element.Attributes[i].name == "position")
				{
					string[] seperator = element.Attributes[i].value.Split(new char[] {','});
					
					for(int j=0; j<2; j++)
					{
						// Invariant culture keeps the decimal separator a dot whatever the device
						// locale.
						node[node_count].basePos[j] = float.Parse(seperator[j], CultureInfo.InvariantCulture);
					}
				}
				
				//index
				else if(element.Attributes[i].name == "index")
				{
					node[node_count].startIndex = int.Parse(element.Attributes[i].value);
				}
				
				//duration
				else if(element.Attributes[i].name == "duration")
				{
					// duration completes the node: the sprite is loaded, parented under this
					// object, and kept inactive until setFrame shows it within its range.
					node[node_count].duration = int.Parse(element.Attributes[i].value);
					node[node_count].setSprite();
					node[node_count].gameObject.transform.parent = gameObject.transform;
					node[node_count].gameObject.transform.localPosition = new Vector3(0,0,-1);
					node[node_count].gameObject.active = false;
					node[node_count].gameObject.layer = gameObject.layer;
				}
			}
			
			//Node 정보 - 시간 정보
			else if (current_element == "Timeline")
			{
				if(element.Attributes[i].name == "time")
				{
					// A time equal to the node's startIndex writes the default key row: flag 1, no
					// motion or rotation, scale 1 and alpha 255.
					timeline_index = int.Parse(element.Attributes[i].value);
					
					//1frame
					if(timeline_index == node[node_count].startIndex)
					{
						node[node_count].timeLine[timeline_index,0] = 1;
						node[node_count].timeLine[timeline_index,1] = 0;
						node[node_count].timeLine[timeline_index,2] = 0;
						node[node_count].timeLine[timeline_index,3] = 0;
						node[node_count].timeLine[timeline_index,4] = 1;
						node[node_count].timeLine[timeline_index,5] = 1;
						node[node_count].timeLine[timeline_index,6] = 255;
					}
					//2frame~
					else if(timeline_index > m_iLastTimeIndex)
					{
						//타임 라인 변환 없는 부분 처리
						for(int k=m_iLastTimeIndex+1; k<=timeline_index; k++)
						{
							// For a later time, every row after the last key up to and including
							// the new one copies the last key. With last key 3 and time 6, rows 4,
							// 5 and 6 get row 3, and the attributes that follow then overwrite row
							// 6.
							for(int j=0; j<7; j++)
							{
								node[node_count].timeLine[k,j] = node[node_count].timeLine[m_iLastTimeIndex,j];
							}
						}
					}
					
					// A time at or below the last key, other than startIndex, copies nothing and
					// only moves the row pointer.
					m_iLastTimeIndex = timeline_index;
				}
				
				else if(element.Attributes[i].name == "Motion_X")
				{
					node[node_count].timeLine[timeline_index,1] = float.Parse(element.Attributes[i].value, CultureInfo.InvariantCulture);
				}
				
				else if(element.Attributes[i].name == "Motion_Y")
				{
					node[node_count].timeLine[timeline_index,2] = float.Parse(element.Attributes[i].value, CultureInfo.InvariantCulture);
				}
				
				else if(element.Attributes[i].name == "Rotation_Z")
				{
					// Rotation is negated and brought up to a non-negative value by adding 360,
					// e.g. 90 becomes -90 and then 270; values above 360 are left as they are.
					node[node_count].timeLine[timeline_index,3] = -float.Parse(element.Attributes[i].value, CultureInfo.InvariantCulture);
					while(node[node_count].timeLine[timeline_index,3] < 0)
					{
						node[node_count].timeLine[timeline_index,3] += 360;
					}
				}
				
				else if(element.Attributes[i].name == "Scale_X")
				{
					node[node_count].timeLine[timeline_index,4] = float.Parse(element.Attributes[i].value, CultureInfo.InvariantCulture);

				}
				
				else if(element.Attributes[i].name == "Scale_Y")
				{
					node[node_count].timeLine[timeline_index,5] = float.Parse(element.Attributes[i].value, CultureInfo.InvariantCulture);

				}
				
				else if(element.Attributes[i].name == "Skew_X")
				{
					skewX = float.Parse(element.Attributes[i].value, CultureInfo.InvariantCulture);
				}
				
				else if(element.Attributes[i].name == "Skew_Y")
				{
					skewY = float.Parse(element.Attributes[i].value, CultureInfo.InvariantCulture);
				}
				
				else if(element.Attributes[i].name == "Alpha")
				{
					node[node_count].timeLine[timeline_index,6] = float.Parse(element.Attributes[i].value, CultureInfo.InvariantCulture);
				}
			}
		}

		if(current_element == "Timeline")
		{
			// Equal nonzero skews replace the rotation with -skew, wrapped the same way, so skew
			// 30 on both axes gives 330. Unequal or zero skews are ignored.
			if(skewX != 0 && skewX == skewY)
			{
				node[node_count].timeLine[timeline_index,3] = -skewX;
				while(node[node_count].timeLine[timeline_index,3] < 0)
				{
					node[node_count].timeLine[timeline_index,3] += 360;
				}
			}
		}
		

		// Children are visited after the element's own attributes, so a Node's sprite exists
		// before its Timeline children write into it.
		for(i=0; i < element.Children.Count; i++)
		{
			ParseXMl(element.Children[i], depth + 1);
		}
	}
	
	/// <summary>
	/// Each change method returns early when the number is unchanged; otherwise it reapplies all
	/// costume numbers through changeHeroCos.
	/// </summary>
	public void changeHeroNum(int heroNum)
	{
		if(m_iHeroNum == heroNum) return;

		m_iHeroNum = heroNum;

		changeHeroCos(m_iHeroNum, m_iHatNum, m_iBodyNum, m_iMantoNum, m_iLegNum);
	}

	public void changeHatNum(int hatNum)
	{
		if(m_iHatNum == hatNum) return;

		m_iHatNum = hatNum;

		changeHeroCos(m_iHeroNum, m_iHatNum, m_iBodyNum, m_iMantoNum, m_iLegNum);
	}

	public void changeBodyNum(int bodyNum)
	{
		if(m_iBodyNum == bodyNum) return;

		m_iBodyNum = bodyNum;

		changeHeroCos(m_iHeroNum, m_iHatNum, m_iBodyNum, m_iMantoNum, m_iLegNum);
	}

	public void changeMantoNum(int mantoNum)
	{
		if(m_iMantoNum == mantoNum) return;

		m_iMantoNum = mantoNum;
		
		changeHeroCos(m_iHeroNum, m_iHatNum, m_iBodyNum, m_iMantoNum, m_iLegNum);
	}

	public void changeLegNum(int legNum)
	{
		if(m_iLegNum == legNum) return;
		
		m_iLegNum = legNum;
		
		changeHeroCos(m_iHeroNum, m_iHatNum, m_iBodyNum, m_iMantoNum, m_iLegNum);
	}

	/// <summary>
	/// Re-resolves collection names for sprites whose nodeName is a hero placeholder and reloads
	/// their textures. #GIMIC and plain collections are left as they are.
	/// </summary>
	public void changeHeroCos(int heroNum, int hatNum, int bodyNum, int mantoNum, int legNum)
	{
		m_iHeroNum = heroNum;
		m_iHatNum = hatNum;
		m_iBodyNum = bodyNum;
		m_iMantoNum = mantoNum;
		m_iLegNum = legNum;

		for(int i=0; i<=node_count; i++)
		{
			if(node[i].nodeName == "#HERO_BODY")
			{	
				node[i].collectionName = "hero_"+m_iBodyNum;
				node[i].changeTexture();
			}
			else if(node[i].nodeName == "#HERO_HAND")
			{
				node[i].collectionName = "hero_"+m_iHeroNum;
				node[i].changeTexture();
			}
			else if(node[i].nodeName == "#HERO_HAT")
			{
				node[i].collectionName = "hero_"+m_iHatNum;
				node[i].changeTexture();
			}
			else if(node[i].nodeName == "#head_ice")
			{
				node[i].collectionName = "hero_"+m_iHeroNum;
				node[i].changeTexture();
			}
			else if(node[i].nodeName == "#HERO_HEAD")
			{
				node[i].collectionName = "hero_"+m_iHeroNum;
				node[i].changeTexture();
			}
			else if(node[i].nodeName == "#HERO_LEG")
			{
				node[i].collectionName = "hero_"+m_iLegNum;
				node[i].changeTexture();
			}
			else if(node[i].nodeName == "#HERO_MANTO")
			{
				node[i].collectionName = "hero_"+m_iMantoNum;
				node[i].changeTexture();
			}
			else if(node[i].nodeName == "#HERO_EYE")
			{
				node[i].collectionName = "hero_"+m_iHeroNum;
				node[i].changeTexture();
			}
			else if(node[i].nodeName == "#swing")
			{
				node[i].collectionName = "hero_"+m_iHeroNum;
				node[i].changeTexture();
			}
		}
	}
}
