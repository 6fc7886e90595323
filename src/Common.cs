/// <summary>
/// Race counts shared by the track's scripts; statics, so CoinAct and TriggerScript reset them
/// for each race.
/// </summary>
public class Common {
	public static int lap; //finish-line crossings in this race
	public static int TimeLaps; //laps of a time trial
}
