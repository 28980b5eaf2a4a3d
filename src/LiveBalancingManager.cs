using System.Collections;
using Lorrorio.Core;
using UnityEngine;

/// <summary>
/// Serves the balancing data shipped in Resources/LiveBalancingData. The data is loaded when the
/// object wakes: IsUpdating while the request runs, IsInitialized once the data is there.
/// </summary>
public class LiveBalancingManager : IndestructibleSingletonBehaviour<LiveBalancingManager>
{
	private const string _resourceName = "LiveBalancingData";

	public LiveBalancingData Data { get; private set; }

	public bool IsInitialized
	{
		get { return Data != null; }
	}

	public bool IsUpdating { get; private set; }

	protected override void OnSingletonAwake()
	{
		StartCoroutine(LoadCR());
	}

	private IEnumerator LoadCR()
	{
		IsUpdating = true;
		ResourceRequest request = Resources.LoadAsync<LiveBalancingData>(_resourceName);
		yield return request;
		Data = (LiveBalancingData)request.asset;
		IsUpdating = false;
	}
}
