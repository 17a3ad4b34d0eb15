/*
 * Values start at 1, so default(TALKKIND) matches no member.
 */
using UnityEngine;

public enum TALKKIND
{
    TALK_UNIT = 1,
    FULL_COLOR_TALK = 2,
    FULL_TALKBOX = 3,
}
