/*
 * Marks progress on one world-map page of 25 stage icons, each standing for ten floors. Awake
 * collects the icons and reads the map number from the object name. OnEnable sets each icon's
 * complete, current or not-complete sprite from the selected hero's floor count. It also moves the
 * hero markers onto the matching icons.
 */
using UnityEngine;
using System;

public class csWorldMap : MonoBehaviour {
		private const int MAX_ICON = 25; 
		
		private UISprite[] spriteIcons;
		public 	int _mapID;
		public 	Transform _focus;
		
		public 	UISprite _red;
		public 	UISprite _yellow;
		
		void Awake()
		{
			spriteIcons = new UISprite[MAX_ICON];
			
			for(int i=0; i<MAX_ICON; i++)
			{
				// The children must be named "icon 00" to "icon 24"; D2 pads single digits with a
				// zero.
				spriteIcons[i] = transform.Find("icon " + i.ToString("D2")).GetChild(0).GetComponent<UISprite>();	
			}
			
			// The object name from its ninth character on must be an integer, or Convert.ToInt32
			// throws.
			_mapID = System.Convert.ToInt32(name.Substring(8));

		}
		
		void OnEnable()
		{
			if(Singleton<csCommonData>.Instance.myData.heroNum == 0)
			{
				_red.spriteName = "hero0";
				_yellow.spriteName = "hero1_close";
				
				int currentFloor = Singleton<csCommonData>.Instance.myData.totalFloorCount[1];
				// Floors round down to a multiple of ten, so 137 becomes 130 and can match an
				// icon's floor.
				currentFloor = (currentFloor/10)*10;
				for(int i=0; i<MAX_ICON; i++)
				{
					// Icon i stands for floor mapID*250+(i+1)*10, so map 1 runs from 260 to 500.
					int floor = _mapID*MAX_ICON*10 + ((i+1) * 10);
					if(floor == currentFloor)
					{
						_yellow.gameObject.SetActive(true);
						_yellow.transform.parent = spriteIcons[i].transform.parent;
						_yellow.transform.localPosition = new Vector3(0,80,0);
					}
				}
			}
			else
			{
				_yellow.spriteName = "hero1";
				_red.spriteName = "hero0_close";
				
				int currentFloor = Singleton<csCommonData>.Instance.myData.totalFloorCount[0];
				currentFloor = (currentFloor/10)*10;
				for(int i=0; i<MAX_ICON; i++)
				{
					int floor = _mapID*MAX_ICON*10 + ((i+1) * 10);
					if(floor == currentFloor)
					{
						_red.gameObject.SetActive(true);
						_red.transform.parent = spriteIcons[i].transform.parent;
						_red.transform.localPosition = new Vector3(0,80,0);
					}
				}
			}
			
			// Markers are only switched on in this method, never off, so a marker keeps its
			// earlier state when no icon on this map matches. heroNum indexes totalFloorCount.
			int totalFloorNum = Singleton<csCommonData>.Instance.myData.totalFloorCount[Singleton<csCommonData>.Instance.myData.heroNum];
			totalFloorNum = (totalFloorNum/10)*10;
			int floorOffset = _mapID*MAX_ICON*10;
			for(int i=0; i<MAX_ICON; i++)
			{
				int currentFloor = floorOffset + ((i+1) * 10);
				// For example, floor 130 on map 0 makes icons 0-11 complete, icon 12 current and
				// the rest not complete.
				if(currentFloor > totalFloorNum)
				{
					spriteIcons[i].spriteName = "icon" + _mapID + "_notcomplete";
				}
				else if(currentFloor < totalFloorNum)
				{
					spriteIcons[i].spriteName = "icon" + _mapID + "_complete";
				}
				else
				{
					spriteIcons[i].spriteName = "icon" + _mapID + "_current";
					if(Singleton<csCommonData>.Instance.myData.heroNum == 0)
					{
						_red.gameObject.SetActive(true);
						_red.transform.parent = spriteIcons[i].transform.parent;
						_red.transform.localPosition = new Vector3(0,80,0);
					}
					else
					{
						_yellow.gameObject.SetActive(true);
						_yellow.transform.parent = spriteIcons[i].transform.parent;
						_yellow.transform.localPosition = new Vector3(0,80,0);
					}
				}
			}
		}
	}
