/// <summary>
/// The sounds the police chase and the emergency call share.
/// </summary>
public enum AudioPoliceEmergnecy
{
	HittingCar,
	HittingSidewalk,
	Boost,
	Stud,
}
