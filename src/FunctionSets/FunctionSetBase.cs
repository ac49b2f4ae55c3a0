namespace FunctionSets
{
	/// <summary>Base of the function sets: groups of functions the game runs at one moment.</summary>
	public class FunctionSetBase { }
}

// The function sets of these namespaces are not part of this project; GameStartEvents imports them.
namespace FunctionSets.Advanced { class AdvancedFunctionSets { } }
namespace FunctionSets.Cutscene { class CutsceneFunctionSets { } }
namespace FunctionSets.Battle { class BattleFunctionSets { } }
