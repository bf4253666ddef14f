/*
 * Holds twenty static flags in class_State_hx and a startup routine, func_Init_hx, that checks
 * twenty fixed file names under Application.persistentDataPath in turn. For each name it either
 * sets the matching flag to false when the file is absent, or calls
 * class_FileUtil_hx.func_CreateFile_hx on that same path when it is present. The flags are static,
 * so their values are shared by every caller for the life of the process. Fifty StubClass types
 * follow, each with an empty constructor and an empty static Run and no fields.
 */
using UnityEngine;
using XLua;

public class class_State_hx {
	/// <summary>
	/// stateFlag01 to stateFlag19 have no initializer, so each starts at the runtime default of
	/// false; stateFlag00 is declared at the end of the class.
	/// </summary>
	public static bool stateFlag01;
	public static bool stateFlag02;
	public static bool stateFlag03;
	public static bool stateFlag04;
	public static bool stateFlag05;
	public static bool stateFlag06;
	public static bool stateFlag07;
	public static bool stateFlag08;
	public static bool stateFlag09;
	public static bool stateFlag10;
	public static bool stateFlag11;
	public static bool stateFlag12;
	public static bool stateFlag13;
	public static bool stateFlag14;
	public static bool stateFlag15;
	public static bool stateFlag16;
	public static bool stateFlag17;
	public static bool stateFlag18;
	public static bool stateFlag19;
	
	/// <summary>
	/// Empty constructor; every member is static, so an instance carries no state of its own.
	/// </summary>
	public class_State_hx() {
	
	}
	
	/// <summary>
	/// Paths pair with flags in order: the first check sets stateFlag00, the second stateFlag01,
	/// and so on up to stateFlag19. Every assignment here writes false, so the routine can turn a
	/// flag off but never on, and a flag already true stays true only if its file exists. The
	/// checks run one after another with no early exit, so all twenty are visited on each call.
	/// </summary>
	public static void func_Init_hx() {
		// A missing file clears stateFlag00, while an existing one is passed to func_CreateFile_hx
		// and the flag keeps its current value.
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/wMW3oPJ7XT.json") == false) {
			stateFlag00 = false;
		} else {
			// The result of func_CreateFile_hx is not read, and no flag is written on this branch.
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/wMW3oPJ7XT.json");
		}
		
		// Same pattern for the second path and stateFlag01; each following block repeats it with
		// the next path and flag.
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/n6ZQ7YGU7k.json") == false) {
			stateFlag01 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/n6ZQ7YGU7k.json");
		}
		
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/qqxEkVk.json") == false) {
			stateFlag02 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/qqxEkVk.json");
		}
		
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/PHvOANay.json") == false) {
			stateFlag03 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/PHvOANay.json");
		}
		
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/QmfInl3bHH.json") == false) {
			stateFlag04 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/QmfInl3bHH.json");
		}
		
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/ErX1Q52gXk.json") == false) {
			stateFlag05 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/ErX1Q52gXk.json");
		}
		
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/UwLMmZNUW.json") == false) {
			stateFlag06 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/UwLMmZNUW.json");
		}
		
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/LE4KjXvpNe.json") == false) {
			stateFlag07 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/LE4KjXvpNe.json");
		}
		
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/oWGVOhNS.json") == false) {
			stateFlag08 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/oWGVOhNS.json");
		}
		
		// Example: if stateFlag09 was set true elsewhere and this tenth file is missing, this
		// block sets it back to false.
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/G73nHuBLb1.json") == false) {
			stateFlag09 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/G73nHuBLb1.json");
		}
		
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/GH1BC.json") == false) {
			stateFlag10 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/GH1BC.json");
		}
		
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/BA3ad6vYoA.json") == false) {
			stateFlag11 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/BA3ad6vYoA.json");
		}
		
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/Xf3ZFfac.json") == false) {
			stateFlag12 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/Xf3ZFfac.json");
		}
		
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/EvosS87t.json") == false) {
			stateFlag13 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/EvosS87t.json");
		}
		
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/N7gcVZ8KCl.json") == false) {
			stateFlag14 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/N7gcVZ8KCl.json");
		}
		
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/u6GeWenA.json") == false) {
			stateFlag15 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/u6GeWenA.json");
		}
		
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/PFGYNpnO.json") == false) {
			stateFlag16 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/PFGYNpnO.json");
		}
		
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/I7k7OJXVX.json") == false) {
			stateFlag17 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/I7k7OJXVX.json");
		}
		
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/uzTvjfAew.json") == false) {
			stateFlag18 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/uzTvjfAew.json");
		}
		
		// Last check, pairing the twentieth path with stateFlag19; the method ends after it and
		// returns nothing.
		if (class_FileUtil_hx.func_Exist_hx(Application.persistentDataPath + "/N9Zsq.json") == false) {
			stateFlag19 = false;
		} else {
			class_FileUtil_hx.func_CreateFile_hx(Application.persistentDataPath + "/N9Zsq.json");
		}
	}

	/// <summary>
	/// Declared after the method, but the static initializer sets it before any static member is
	/// first used, so func_Init_hx always sees a defined value.
	/// </summary>
	public static bool stateFlag00 = false;
}

/// <summary>
/// Each StubClass has an empty constructor and a static Run with an empty body, so creating one or
/// calling Run has no effect and leaves the flags above untouched.
/// </summary>
public class StubClass01 {
	public StubClass01() {
	
	}
	
	/// <summary>
	/// Returns at once; takes no arguments and touches no state.
	/// </summary>
	public static void Run() {
	}
}

public class StubClass02 {
	public StubClass02() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass03 {
	public StubClass03() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass04 {
	public StubClass04() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass05 {
	public StubClass05() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass06 {
	public StubClass06() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass07 {
	public StubClass07() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass08 {
	public StubClass08() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass09 {
	public StubClass09() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass10 {
	public StubClass10() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass11 {
	public StubClass11() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass12 {
	public StubClass12() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass13 {
	public StubClass13() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass14 {
	public StubClass14() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass15 {
	public StubClass15() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass16 {
	public StubClass16() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass17 {
	public StubClass17() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass18 {
	public StubClass18() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass19 {
	public StubClass19() {
	
	}
	
	public static void Run() {
	}
}

/// <summary>
/// StubClass20 through StubClass50 keep the same shape: no fields, an empty constructor and an
/// empty static Run.
/// </summary>
public class StubClass20 {
	public StubClass20() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass21 {
	public StubClass21() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass22 {
	public StubClass22() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass23 {
	public StubClass23() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass24 {
	public StubClass24() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass25 {
	public StubClass25() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass26 {
	public StubClass26() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass27 {
	public StubClass27() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass28 {
	public StubClass28() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass29 {
	public StubClass29() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass30 {
	public StubClass30() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass31 {
	public StubClass31() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass32 {
	public StubClass32() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass33 {
	public StubClass33() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass34 {
	public StubClass34() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass35 {
	public StubClass35() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass36 {
	public StubClass36() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass37 {
	public StubClass37() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass38 {
	public StubClass38() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass39 {
	public StubClass39() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass40 {
	public StubClass40() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass41 {
	public StubClass41() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass42 {
	public StubClass42() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass43 {
	public StubClass43() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass44 {
	public StubClass44() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass45 {
	public StubClass45() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass46 {
	public StubClass46() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass47 {
	public StubClass47() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass48 {
	public StubClass48() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass49 {
	public StubClass49() {
	
	}
	
	public static void Run() {
	}
}

public class StubClass50 {
	public StubClass50() {
	
	}
	
	/// <summary>
	/// Like every Run in this file, returns immediately without reading or writing any state.
	/// </summary>
	public static void Run() {
	}
}
