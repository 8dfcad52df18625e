/// <summary>
/// Names the game's modes: garage, interior, chip tuning, computer, part handling.
/// </summary>
public enum gameMode
{
	Garage,
	Interior,
	ChipTune,
	Computer,
	ComputerChiptune,
	PartSelect,
	PartSelectMount,
	PartMount,
	PartUnMount,
	ExamineCondition
}
