/*
 * Plays a frame-by-frame animation over a set of child objects, each wrapped in a FrameInfo2 node.
 * Objects are registered with addObj, and then loadScript reads an XML resource whose Ani, Node
 * and Timeline elements fill each node's per-frame table of show, x, y, angle, x scale, y scale
 * and alpha. Once started, Update advances the shared frame counter at the script's rate, forward,
 * looping or in reverse, with an optional pause at the last frame. It pushes each frame to every
 * node through setFrame, and setShow activates or hides the whole object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class csGsScript2 : MonoBehaviour {
	string current_element;
	int node_count=0;
	
	public int m_iMaxFrame;
	
	int timeline_index;
	
	bool m_bIsPlaying = false;
	public int frame = 0;
	float m_fTimePerFrame;
	float m_fFrameTime;

	/// <summary>
	/// Last Timeline time seen while parsing, used to copy rows forward over skipped frames; it is
	/// shared by all nodes and never reset between them.
	/// </summary>
	int m_iLastTimeIndex = 0;
	
	public bool m_bIsLoop;
	public bool m_bIsStartWithMake = false;
	public Color changeColor=Color.white;
	
	bool m_bIsPause = false;
	int current_node_count = 0;
	
	/// <summary>
	/// One entry per object passed to addObj, in call order; a Node's name attribute is read as an
	/// index into this list, so objects must be added before loadScript.
	/// </summary>
	List<FrameInfo2> node = new List<FrameInfo2>();
	
	Vector3 basePos = new Vector3 (0,0,0);
	
	bool m_bIsReverse;
	
	/// <summary>
	/// Registers a child object as the next node and deactivates it until frames are applied.
	/// </summary>
	public void addObj(GameObject o) {
		node.Add(new FrameInfo2());
		node[node_count].setObject(o);
		node_count++;
		
		o.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Offsets later-parsed Node positions, so call it before loadScript.
	/// </summary>
	public void setBasePosition(Vector3 pos) {
		basePos = pos;
	}
	
	bool m_bIsDelay = false;
	bool m_bIsExistDelay = false;
	float m_fDelayTime;
	
	/// <summary>
	/// Makes a looping animation wait dTime seconds each time it reaches its last frame.
	/// </summary>
	public void setDelay(float dTime) {
		m_bIsExistDelay = true;
		m_fDelayTime = dTime;
	}
	
	public int m_iFps;
	public int m_iLoopStart = 0;
	public bool isRepeated = false;
	
	public bool isPlaying() {
		return m_bIsPlaying;
	}
	
	bool m_bHideEnd = false;
	
	// Update is called once per frame
	void Update () {
		// Time accumulates only while playing and not paused; during a delay it is measured
		// against m_fDelayTime and the tick ends without advancing.
		if(m_bIsPlaying && !m_bIsPause) {
			m_fFrameTime += Time.deltaTime;
			if(m_bIsDelay) {
				if(m_fFrameTime >= m_fDelayTime) {
					m_bIsDelay = false;
					m_fFrameTime = 0;
				}
				return;
			}
			// At most one frame advances per Update, however much time has passed, and the timer
			// resets to zero rather than carrying over the remainder.
			if(m_fFrameTime >= m_fTimePerFrame) {
				if(m_bIsReverse) {
					// Reverse runs down to frame 0; stepping below 0 either hides the object or
					// parks it at frame 0.
					frame--;
					if(frame >= 0) {				
						setFrame(frame);
					} else {
						if(m_bHideEnd) {
							setShow(false);
						} else {
							frame = 0;
						}
					}
					m_fFrameTime = 0;
                
				} else {
					if(m_bIsLoop) {
                    	// Example with maxframe 10 and loop start 3: frame 9 becomes 10 % 10 = 0,
                    	// which is replaced by 3 and marks a completed repeat.
                    	frame = (frame+1)%m_iMaxFrame;
		
						if(frame == 0) {
							frame = m_iLoopStart;
							isRepeated = true;
						}
				
						// The delay flag takes effect on the following Update, so the last frame
						// is shown first and then held.
						if(m_bIsExistDelay && frame == (m_iMaxFrame-1)) {
							m_bIsDelay = true;
						}
					} else {
						// Non-looping play stops at m_iMaxFrame, one past the last index; setFrame
						// clamps the display while getIsEndAni tests for this value.
						if(frame < m_iMaxFrame) {
							frame++;
						}
					}
					setFrame(frame);
                
					m_fFrameTime = 0;
				}
			}
		}
	}
	
   /// <summary>
   /// Rate is capped at 60 frames per second; for example, 100 becomes 60, giving 1/60 seconds per
   /// frame.
   /// </summary>
   public void setSpeed(int fps) {
   	m_iFps = fps;
   	if(m_iFps > 60) {
   		m_iFps = 60;
   	}
   	m_fTimePerFrame = 1.0f/m_iFps;
   }
   
   /// <summary>
   /// Plays forward from frame 0 and shows the object; any loop start and reverse state left from
   /// earlier runs is cleared.
   /// </summary>
   public void startAni(bool isLoop) {
   	m_bIsReverse = false;
   	m_bHideEnd = false;
   	m_iLoopStart = 0;
   	m_bIsLoop = isLoop;
   	frame = 0;
   	setShow(true);
   	m_fFrameTime = 0;
   	m_bIsPlaying = true;
   }
   
   /// <summary>
   /// Only changes direction from the current frame and does not start playback, so the animation
   /// must already be playing.
   /// </summary>
   public void startReverse(bool hideEnd) {
   	m_bIsReverse = true;
   	m_fFrameTime = 0;
   	m_bHideEnd = hideEnd;
   }
   
   /// <summary>
   /// Loops forever, restarting at frame start after each wrap; isRepeated becomes true on the
   /// first wrap.
   /// </summary>
   public void StartRepeat(int start) {
   	m_iLoopStart = start;
   	isRepeated = false;
   	m_bIsLoop = true;
   	frame = 0;
   	setShow(true);
   	m_fFrameTime = 0;
   	m_bIsPlaying = true;
   }
   
   public void setFrame(int frame) {
   	// Does nothing while the object is inactive, which is why setShow activates before calling it.
   	if(!gameObject.active)
   		return;
   	if(frame >= m_iMaxFrame) {
   		frame = m_iMaxFrame - 1;
   	}
   	for(int i=0; i<node_count; ++i) {
   		node[i].setFrame(frame);
   	}
   }
   
   /// <summary>
   /// Hiding stops playback, clears pause and stops every node; showing reactivates, resets node
   /// pivots, then redraws the current frame.
   /// </summary>
   public void setShow(bool isShow) {
   	if(!isShow) {
   		m_bIsPlaying = false;
   		m_bIsPause = false;
   		for(int i=0; i<node_count; ++i) {
   			node[i].stopAniNode();
   		}
   		
   		gameObject.active = false;
   		gameObject.SetActiveRecursively(false);
   	} else {
   		gameObject.SetActiveRecursively(true);
   		gameObject.active = true;
   		for(int i=0; i<node_count; ++i) {
   			node[i].setNodePivot();
   		}
   		setFrame(frame);
   	}
   }
   
   /// <summary>
   /// True only for a non-looping forward play that has stepped past the last frame.
   /// </summary>
   public bool getIsEndAni() {
   	if(!m_bIsLoop && m_bIsPlaying && frame == m_iMaxFrame)
   		return true;
   	return false;
   }
   
   public void pauseAni() {
   	if(m_bIsPlaying)
   		m_bIsPause = true;
   }
   
   public void resumeAni() {
   	if(m_bIsPlaying)
   		m_bIsPause = false;
   }
   
   /// <summary>
   /// Stops playback, parses the resource into the node timelines, then lets each node finish its
   /// table through setEmptyTimeLine.
   /// </summary>
   public void loadScript(string gsFile) {
   	m_bIsPlaying = false;
   	
   	TextAsset bindata = (TextAsset)Resources.Load(gsFile, typeof(TextAsset));
	string content = bindata.text;
   	
   	XMLParser xmlParser = new XMLParser (content);
   	XMLElement root = xmlParser.Parse ();
   
   	ParseXMl(root, 0);
   
   	for(int i=0; i<node_count; ++i)
   		node[i].setEmptyTimeLine();
   }
   
   /// <summary>
   /// Walks the XML tree depth-first, skipping text nodes; attributes are handled in document
   /// order, so a Timeline's time must come before its value attributes.
   /// </summary>
   public void ParseXMl(IXMLNode element, int depth) {
  		
   	string tabbing = string.Empty;
   	for(int i = 0 ; i < depth ; i++) tabbing += "\t";
   	if (element.type == XMLNodeType.TEXT) return;
   
   	
   	current_element = element.value;
   	float tempSkew_X = 0;
   	float tempSkew_Y = 0;
   	int i_attr = 0;
   	for(i_attr = 0 ; i_attr < element.Attributes.Count ; i_attr++) {
   		
   		if(current_element == "Ani") {
			if(element.Attributes[i_attr].name == "maxframe") {
				// Frame count doubles as the playback rate, so a 30-frame animation plays at 30
				// frames per second and lasts about one second when maxframe is 60 or less.
				m_iMaxFrame = int.Parse(element.Attributes[i_attr].value);
				setSpeed(m_iMaxFrame);
			}
   		} else if(current_element == "Node") {
   			if(element.Attributes[i_attr].name == "name") {
   				// Allocates this node's frame table and marks every frame hidden until a Timeline
   				// row is written; maxframe must already be known.
   				current_node_count = int.Parse(element.Attributes[i_attr].value);
   				node[current_node_count].timeLine = new float [m_iMaxFrame,7];
   				node[current_node_count].anchorPos[0] = node[current_node_count].anchorPos[1] = 0;
   				for(int i = 0 ; i < m_iMaxFrame ; i++) {
   					node[current_node_count].timeLine[i,0] = 0;
   				}
   				node[current_node_count].startIndex = 0;
   			} else if(element.Attributes[i_attr].name == "clip") {
   				string[] clipVector = element.Attributes[i_attr].value.Split(','); 
   				for(int i=0; i<4; ++i) {
   					node[current_node_count].clipPos[i] = int.Parse(clipVector[i]);
   				
   				}
   			} else if(element.Attributes[i_attr].name == "anchor") {
   				string[] anchorVector = element.Attributes[i_attr].value.Split(','); 
   				for(int i=0; i<2; ++i) {
   					node[current_node_count].anchorPos[i] = int.Parse(anchorVector[i]);
   				
   				}
   			} else if(element.Attributes[i_attr].name == "position") {
   				string[] positionVector = element.Attributes[i_attr].value.Split(','); 
   				for(int i=0; i<2; ++i) {
   					// Example with position 10,20 and base (5,3): x becomes 15 and y becomes 17.
   					node[current_node_count].basePos[i] = float.Parse(positionVector[i], CultureInfo.InvariantCulture);
   					if(i==0) 
   						node[current_node_count].basePos[i] += basePos.x;
   					else
   						node[current_node_count].basePos[i] -= basePos.y;
   				}
   			} else if(element.Attributes[i_attr].name == "index") {
   				node[current_node_count].startIndex = int.Parse(element.Attributes[i_attr].value);
   				
   			} else if(element.Attributes[i_attr].name == "duration") {
   				node[current_node_count].duration = int.Parse(element.Attributes[i_attr].value);
   			}
   		} else if(current_element == "Timeline") {
   			if(element.Attributes[i_attr].name == "time") {
   				timeline_index = int.Parse(element.Attributes[i_attr].value);
   				// The first keyframe gets defaults of shown, no offset, no rotation, unit scale
   				// and full alpha; later keyframes copy the previous row into every frame up to
   				// this one, so omitted values carry forward.
   				if(timeline_index == node[current_node_count].startIndex) {
   					node[current_node_count].timeLine[timeline_index,0] = 1; //show
		   			node[current_node_count].timeLine[timeline_index,1] = 0; //xpos
		   			node[current_node_count].timeLine[timeline_index,2] = 0; //ypos
		   			node[current_node_count].timeLine[timeline_index,3] = 0; //angle
		   			node[current_node_count].timeLine[timeline_index,4] = 1; //xscale
		   			node[current_node_count].timeLine[timeline_index,5] = 1; //yscale
		   			node[current_node_count].timeLine[timeline_index,6] = 255;//alpha, 255 is 1
   				} else if(timeline_index > m_iLastTimeIndex) {
   					for(int index = m_iLastTimeIndex+1; index <= timeline_index; ++index) {
   						for(int j = 0 ; j < 7 ; j++) {
   							node[current_node_count].timeLine[index,j]
   								= node[current_node_count].timeLine[m_iLastTimeIndex,j];
   						}
   					}
   				}
   				m_iLastTimeIndex = timeline_index;
   			} else if(element.Attributes[i_attr].name == "Motion_X") {
   				node[current_node_count].timeLine[timeline_index,1] = float.Parse(element.Attributes[i_attr].value, CultureInfo.InvariantCulture); 
   			} else if(element.Attributes[i_attr].name == "Motion_Y") {
   				node[current_node_count].timeLine[timeline_index,2] = float.Parse(element.Attributes[i_attr].value, CultureInfo.InvariantCulture); 
   			} else if(element.Attributes[i_attr].name == "Rotation_Z") {
   				// Angle is negated and wrapped into 0 to 360; for example, 30 becomes -30 and then
   				// 330.
   				node[current_node_count].timeLine[timeline_index,3] = 0-float.Parse(element.Attributes[i_attr].value, CultureInfo.InvariantCulture);
   				while(node[current_node_count].timeLine[timeline_index,3]<0)
   					node[current_node_count].timeLine[timeline_index,3] += 360;
   			} else if(element.Attributes[i_attr].name == "Scale_X") {
   				node[current_node_count].timeLine[timeline_index,4] = float.Parse(element.Attributes[i_attr].value, CultureInfo.InvariantCulture); 
   			} else if(element.Attributes[i_attr].name == "Scale_Y") {
   				node[current_node_count].timeLine[timeline_index,5] = float.Parse(element.Attributes[i_attr].value, CultureInfo.InvariantCulture); 
   			} else if(element.Attributes[i_attr].name == "Skew_X") {
   				tempSkew_X = float.Parse(element.Attributes[i_attr].value, CultureInfo.InvariantCulture); 
   			} else if(element.Attributes[i_attr].name == "Skew_Y") {
   				tempSkew_Y = float.Parse(element.Attributes[i_attr].value, CultureInfo.InvariantCulture); 
   			} else if(element.Attributes[i_attr].name == "Alpha") {
   				node[current_node_count].timeLine[timeline_index,6] = float.Parse(element.Attributes[i_attr].value, CultureInfo.InvariantCulture); 
   			}
   		}
   	}
   	if(current_element == "Timeline") {
   		// Equal non-zero skews on both axes are treated as a rotation and replace the angle,
   		// wrapped the same way.
   		if(tempSkew_X != 0 && tempSkew_X == tempSkew_Y) {
   			node[current_node_count].timeLine[timeline_index,3] = -tempSkew_X;
				while(node[current_node_count].timeLine[timeline_index,3]<0)
					node[current_node_count].timeLine[timeline_index,3] += 360;
   		}
   	}
   	i_attr = 0;
   	for(int index = element.Children.Count; i_attr<index ; i_attr++) {
   		
   		ParseXMl(element.Children[i_attr], depth+1);
   	}
   }
}
