/*
 * Component with an empty Start, so it does nothing when attached.
 */
using UnityEngine;
using ChartboostSDK;
using AppAdvisory.Ads;

public class ShowChartBoostAds : MonoBehaviour 
{
	void Start () 
	{

	}
	
}
