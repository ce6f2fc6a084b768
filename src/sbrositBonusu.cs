/*
 * MonoBehaviour whose only method, Start, runs no statements.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class sbrositBonusu : MonoBehaviour
{
	void Start ()
	{
	}
}
