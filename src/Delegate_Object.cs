/*
 * General callback carrying a single UnityEngine Object argument.
 */
using UnityEngine;

public delegate void Delegate_Object(Object _delObj);
