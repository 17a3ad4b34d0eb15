/*
 * A callback that receives an int index and a string of text.
 */
using UnityEngine;

public delegate void SkillUpBtn_ClickDel(int _idx, string _text);
