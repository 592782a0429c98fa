/*
 * Two void delegate types: one takes no arguments, the other takes a list of objects.
 */
using System.Collections.Generic;

public delegate void CallBackForCommon();
public delegate void CallBackForCommonWithParms(List<object> parms);
