/*
 * Nest building that stays hidden until changeView(true) is called. Clicking it raises
 * signalOnNestClick and deselects the active building.
 */
using UnityEngine;

public class GrowUpEventNestBuilding : BuildingBase {

	public SignalVoid signalOnNestClick = new SignalVoid();

	protected override void onInit(SerObject isoTransform) {
		this.name = "GrowUpEventNest_" + id;
		// Starts hidden; the GameObject is only activated while the event is running.
		changeView(false);
	}

	public override BuildingBase.AfterClickAction onClick() {
		signalOnNestClick.Invoke();
		return BuildingBase.AfterClickAction.DeselectActiveBuilding;
	}

    public void changeView(bool isGrowUpEventNow) {
        this.gameObject.SetActive(isGrowUpEventNow);
    }

}
