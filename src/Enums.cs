/*
 * Groups three nested state enums for doors, trains and screens; door and train include None.
 */
#region Enums
public class Enums {
	
	public Enums() { }

	public enum DoorState
	{
		Opened, Closed, None
	}


	public enum TrainState
	{
		Move, Station, None
	}


	public enum ScreenState
	{
		GameScreen, ShareMenu, Achievements, MissionComplete, ShopMenu, MissionNext
	}

}
#endregion
