using System;
using UnityEngine;

/// <summary>
/// A layer drawn at its own panel depth: a scene or a popup over it. Layers opened later get
/// higher depths, and a layer's own panels use the depths just above myDepth.
/// </summary>
public class ISceneLayer : MonoBehaviour
{
	[NonSerialized]
	public int myDepth;
}
