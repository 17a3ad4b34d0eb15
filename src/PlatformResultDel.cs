/*
 * A callback that receives a success flag and a string parameter.
 */
using UnityEngine;

public delegate void PlatformResultDel(bool sucess, string param);
