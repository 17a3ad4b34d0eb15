/*
 * A callback that receives a PostListItem_Obj and a delete flag.
 */
using UnityEngine;

public delegate void PostReadDel(PostListItem_Obj _item, bool _delete);
