/*
 * Loads a keyframe animation described in XML from Resources into a list of FrameInfo, one per
 * animated part. ParseXMl walks the tree depth-first: an Ani element gives the frame count, each
 * Node element starts a new FrameInfo with a frame table of that size, and each Timeline element
 * writes one keyframe into the most recent node. Gaps between keyframes are filled by copying the
 * previous keyframe forward, so every frame up to the last keyframe holds a full set of values.
 * Elements must come in that order, since Node sizes its table from maxframe and Timeline writes
 * through node_count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class FrameInfo
{
    public string spriteName;
    public string collectionName;
    public int startIndex;
    public int duration;

    /// <summary>
    /// One row per frame, seven columns: column 0 is 1 on the start frame, then Motion_X, Motion_Y,
    /// rotation in degrees, Scale_X, Scale_Y and alpha.
    /// </summary>
    public float[,] timeLine;
    /// <summary>
    /// Four numbers from the clip attribute, parsed as whole numbers.
    /// </summary>
    public float[] clipPos = new float[4];
    public int[] anchorPos = new int[2];
    public float[] basePos = new float[2];

}

public class ScriptData
{
    public List<FrameInfo> node = new List<FrameInfo>();

    /// <summary>
    /// Index of the last node added; it is -1 until the first name attribute, so Node attributes
    /// read before a name have no node to write to.
    /// </summary>
    public int node_count;
    public int	m_iMaxFrame;
    private int timeline_index;
    /// <summary>
    /// Frame of the previous Timeline element, used to fill the frames between keyframes; it is not
    /// reset between nodes.
    /// </summary>
    private int m_iLastTimeIndex;
    private string current_element;
    public bool		m_bLoadComplete = false;


    public void loadScript(string gsFile)
    {
        node_count = -1;
        node.Clear();

        // Loaded from Resources as a text asset, so gsFile is a Resources path without extension.
        TextAsset textAsset = (TextAsset)Resources.Load(gsFile, typeof(TextAsset));
        string xmlString = textAsset.text.ToString();
        XMLParser parser = new XMLParser(xmlString);

        XMLElement xmlElement = parser.Parse();
        ParseXMl(xmlElement, 0);

        // Set only after the whole tree has been parsed.
        m_bLoadComplete = true;
    }

    public void ParseXMl(IXMLNode element, int depth)
    {
        int i = 0;
        string tab = string.Empty;
        for (i = 0; i < depth; ++i)
        {
            tab += "\t";
        }
        // Only parse Elements.
        if (element.type == 0)
        {
            return;
        }

        current_element = element.value;
        i = 0;

        if (current_element == "Ani")
        {
            for (i = 0; i < element.Attributes.Count; i++)
            {
                // maxframe must be read before any Node, since each node sizes its timeline from
                // it.
                if (element.Attributes[i].name == "maxframe")
                {
                    m_iMaxFrame = int.Parse(element.Attributes[i].value);
                }
            }
        }
        else if (current_element == "Node")
        {
            for (i = 0; i < element.Attributes.Count; i++)
            {

                // The name attribute opens the node; the other attributes write to
                // node[node_count], so name has to come first in the element.
                if (element.Attributes[i].name == "name")
                {
                    node_count++;
                    FrameInfo fi = new FrameInfo();
                    fi.spriteName = element.Attributes[i].value;
                    fi.timeLine = new float[m_iMaxFrame, 7];
                    fi.anchorPos[0] = fi.anchorPos[1] = 0;

                    // Column 0 of every frame starts at zero; only the start frame is later set to
                    // 1.
                    for (int jj = 0; jj < m_iMaxFrame; jj++)
                    {
                        fi.timeLine[jj, 0] = 0;
                    }

                    fi.startIndex = 0;
                    node.Add(fi);
                }
                else if (element.Attributes[i].name == "img")
                {
                    node[node_count].collectionName = element.Attributes[i].value;
                }
                else if (element.Attributes[i].name == "clip")
                {
                    string[] clip_temp = element.Attributes[i].value.Split(',');

                    for (int j = 0; j < 4; j++)
                    {
                        node[node_count].clipPos[j] = int.Parse(clip_temp[j]);
                    }

                }
                else if (element.Attributes[i].name == "anchor")
                {
                    string[] temp = element.Attributes[i].value.Split(',');

                    for (int j = 0; j < 2; j++)
                    {
                        node[node_count].anchorPos[j] = int.Parse(temp[j]);
                    }
                }
                else if (element.Attributes[i].name == "position")
                {
                    string[] temp = element.Attributes[i].value.Split(',');
                    for (int j = 0; j < 2; j++)
                    {
                        // Invariant culture makes "1.5" parse the same whatever the device locale.
                        node[node_count].basePos[j] = float.Parse(temp[j], CultureInfo.InvariantCulture);
                    }
                }
                else if (element.Attributes[i].name == "index")
                {
                    node[node_count].startIndex = int.Parse(element.Attributes[i].value);
                }
                else if (element.Attributes[i].name == "duration")
                {
                    node[node_count].duration = int.Parse(element.Attributes[i].value);
                }
            }

        }
        else if (current_element == "Timeline")
        {
            float skewx = 0f;
            float skewy = 0f;


            for (i = 0; i < element.Attributes.Count; i++)
            {
                if (element.Attributes[i].name == "time")
                {
                    // Sets the row that the element's later attributes write to, so time must come
                    // before them.
                    timeline_index = int.Parse(element.Attributes[i].value);



                    // On the node's start frame the row is reset: no motion or rotation, scale 1
                    // and alpha 255.
                    if (timeline_index == node[node_count].startIndex)
                    {
                        node[node_count].timeLine[timeline_index, 0] = 1;


                        node[node_count].timeLine[timeline_index, 1] = 0;
                        node[node_count].timeLine[timeline_index, 2] = 0;
                        node[node_count].timeLine[timeline_index, 3] = 0;
                        node[node_count].timeLine[timeline_index, 4] = 1;
                        node[node_count].timeLine[timeline_index, 5] = 1;
                        node[node_count].timeLine[timeline_index, 6] = 255;
                    }

                    else if (timeline_index > m_iLastTimeIndex)
                    {
                        // Example: previous keyframe 2, new keyframe 5: rows 3, 4 and 5 copy row
                        // 2, then this element's attributes overwrite row 5. A time at or below
                        // the previous one copies nothing.
                        for (int jj = m_iLastTimeIndex + 1; jj <= timeline_index; jj++)
                        {
                            for (int jjj = 0; jjj < 7; jjj++)
                            {
                                node[node_count].timeLine[jj, jjj] = node[node_count].timeLine[m_iLastTimeIndex, jjj];
                            }
                        }
                    }


                    m_iLastTimeIndex = timeline_index;



                }
                else if (element.Attributes[i].name == "Motion_X")
                {

                    node[node_count].timeLine[timeline_index, 1] = float.Parse(element.Attributes[i].value, CultureInfo.InvariantCulture);
                }
                else if (element.Attributes[i].name == "Motion_Y")
                {
                    node[node_count].timeLine[timeline_index, 2] = float.Parse(element.Attributes[i].value, CultureInfo.InvariantCulture);
                }
                else if (element.Attributes[i].name == "Rotation_Z")
                {
                    // Rotation is negated and brought to 0 or above: 30 becomes -30 and then 330,
                    // while -45 becomes 45.
                    node[node_count].timeLine[timeline_index, 3] = -float.Parse(element.Attributes[i].value, CultureInfo.InvariantCulture);

                    while (node[node_count].timeLine[timeline_index, 3] < 0)
                    {
                        node[node_count].timeLine[timeline_index, 3] += 360;
                    }

                }
                else if (element.Attributes[i].name == "Scale_X")
                {
                    node[node_count].timeLine[timeline_index, 4] = float.Parse(element.Attributes[i].value, CultureInfo.InvariantCulture);
                }
                else if (element.Attributes[i].name == "Scale_Y")
                {
                    node[node_count].timeLine[timeline_index, 5] = float.Parse(element.Attributes[i].value, CultureInfo.InvariantCulture);
                }
                else if (element.Attributes[i].name == "Skew_X")
                {
                    skewx = float.Parse(element.Attributes[i].value, CultureInfo.InvariantCulture);
                }
                else if (element.Attributes[i].name == "Skew_Y")
                {
                    skewy = float.Parse(element.Attributes[i].value, CultureInfo.InvariantCulture);
                }
                else if (element.Attributes[i].name == "Alpha")
                {
                    node[node_count].timeLine[timeline_index, 6] = float.Parse(element.Attributes[i].value, CultureInfo.InvariantCulture);

                }
            }


            // Equal, nonzero skews replace the rotation the same way: a skew of 20 on both axes
            // gives a rotation of 340.
            if (current_element == "Timeline" && skewx != 0 && skewx == skewy)
            {
                node[node_count].timeLine[timeline_index, 3] = -skewx;

                while (node[node_count].timeLine[timeline_index, 3] < 0)
                {
                    node[node_count].timeLine[timeline_index, 3] += 360;
                }
            }
        }

        // Children are parsed after their parent and in order, so a Node's Timeline children write
        // into that node.
        for (i = 0; i < element.Children.Count; ++i)
        {
            ParseXMl(element.Children[i], depth + 1);
        }
    }

}
