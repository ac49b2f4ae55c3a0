// Types GameStartEvents names through its using aliases (global namespace).
public class PlayerStatus
{
	public class Status { }
	public class PARAMETER { }
	public class EQUIPMENT { }
}

public class BattleManager
{
	public class AIM { }
}
