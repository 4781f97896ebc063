    /// <summary>
    /// Keeps the latest key code in KEY and a second code in KEY2, and answers which button each
    /// one is. Checks without pad in their names consume KEY: on a match they reset it, so only the
    /// first check of a press succeeds and later checks in the same frame see nothing. The pad
    /// variants only compare and leave the value in place. Mixed-case names also accept the numeric
    /// keypad, with 2, 4, 5, 6 and 8 for up, left, select, right and down; all-caps names accept
    /// only the direction or select key.
    /// </summary>
    public class Keys
    {
		/// <summary>
		/// input() sets this value, and reset() or any consuming check that matches puts it back to
		/// -222.
		/// </summary>
		public int KEY = -222;
		/// <summary>
		/// Written only by input2() and cleared only by reset2(); no check in this class clears it.
		/// </summary>
		public int KEY2 = -222;

		/// <summary>
		/// Codes copied from Display when the object is built; every check compares against these
		/// copies.
		/// </summary>
		public int D_SELECT = Display.KEY_SELECT;
		public int D_DOWN = Display.KEY_DOWN;
		public int D_UP = Display.KEY_UP;
		public int D_LEFT = Display.KEY_LEFT;
		public int D_RIGHT = Display.KEY_RIGHT;
		public int D_0 = Display.KEY_0;
		public int D_1 = Display.KEY_1;
		public int D_2 = Display.KEY_2;
		public int D_3 = Display.KEY_3;
		public int D_4 = Display.KEY_4;
		public int D_5 = Display.KEY_5;
		public int D_6 = Display.KEY_6;
		public int D_7 = Display.KEY_7;
		public int D_8 = Display.KEY_8;
		public int D_9 = Display.KEY_9;
		public int D_AST = Display.KEY_ASTERISK;
		public int D_POU = Display.KEY_POUND;
		public int D_SOFT1 = Display.KEY_SOFT1;
		public int D_SOFT2 = Display.KEY_SOFT2;

		public Keys()
		{

		}

		/// <summary>
		/// reset() and reset2() write the literal -222 and do not read this field.
		/// </summary>
		public static int KEY_RESET_VALUE = -222;

		//KEY-------------------------------
        public void input(int k)
        {
			KEY = k;
        }
		public void reset()
		{
			KEY = -222;
		}
		/// <summary>
		/// Call order matters: when two consuming checks test the same code, the one called first
		/// takes the press.
		/// </summary>
		public bool SOFT1()
		{
			if (KEY == D_SOFT1)
			{ reset(); return true; }
			return false;
		}
		public bool SOFT2()
		{
			if (KEY == D_SOFT2)
			{ reset(); return true; }
			return false;
		}
        /// <summary>
        /// Accepts the select key or keypad 5; num5() tests the same D_5 code, so whichever of the
        /// two is called first takes the press.
        /// </summary>
        public bool Select()
        {
			if (KEY == D_SELECT || KEY == D_5) { reset(); return true; }
			return false;
        }
        public bool Down()
        {
			if (KEY == D_DOWN || KEY == D_8) { reset(); return true; }
            return false;
        }
        public bool Left()
        {
			if (KEY == D_LEFT || KEY == D_4) { reset(); return true; }
            return false;
        }
        public bool Up()
        {
			if (KEY == D_UP || KEY == D_2) { reset(); return true; }
            return false;
        }
        public bool Right()
        {
			if (KEY == D_RIGHT || KEY == D_6) { reset(); return true; }
            return false;
        }

		/// <summary>
		/// Unlike Select(), keypad 5 does not match here.
		/// </summary>
		public bool SELECT()
		{
			if (KEY == D_SELECT) { reset(); return true; }
			return false;
		}
		public bool UP()
		{
			if (KEY == D_UP) { reset(); return true; }
			return false;
		}
		public bool DOWN()
		{
			if (KEY == D_DOWN) { reset(); return true; }
			return false;
		}
		public bool LEFT()
		{
			if (KEY == D_LEFT) { reset(); return true; }
			return false;
		}
		public bool RIGHT()
		{
			if (KEY == D_RIGHT) { reset(); return true; }
			return false;
		}

		public bool num0()
		{
			if (KEY == D_0) { reset(); return true; }
			return false;
		}
		public bool num1()
		{
			if (KEY == D_1) { reset(); return true; }
			return false;
		}
		public bool num2()
		{
			if (KEY == D_2) { reset(); return true; }
			return false;
		}
		public bool num3()
		{
			if (KEY == D_3) { reset(); return true; }
			return false;
		}
		public bool num4()
		{
			if (KEY == D_4) { reset(); return true; }
			return false;
		}
		public bool num5()
		{
			if (KEY == D_5) { reset(); return true; }
			return false;
		}
		public bool num6()
		{
			if (KEY == D_6) { reset(); return true; }
			return false;
		}
		public bool num7()
		{
			if (KEY == D_7) { reset(); return true; }
			return false;
		}
		public bool num8()
		{
			if (KEY == D_8) { reset(); return true; }
			return false;
		}
		public bool num9()
		{
			if (KEY == D_9) { reset(); return true; }
			return false;
		}
		public bool AST()
		{
			if (KEY == D_AST) { reset(); return true; }
			return false;
		}
		public bool POU()
		{
			if (KEY == D_POU) { reset(); return true; }
			return false;
		}

        //SELECT------------------------------
		public bool UPpad()
		{
			// Leaves KEY untouched, so this stays true on every call until input() or a consuming
			// check changes the value.
			if (KEY == D_UP) { return true; }
			return false;
		}
		public bool DOWNpad()
		{
			if (KEY == D_DOWN) { return true; }
			return false;
		}
		public bool LEFTpad()
		{
			if (KEY == D_LEFT) { return true; }
			return false;
		}
		public bool RIGHTpad()
		{
			if (KEY == D_RIGHT) { return true; }
			return false;
		}
		public bool SELECTpad()
		{
			if (KEY == D_SELECT) { return true; }
			return false;
		}

        //KEY2-------------------------------
		public void input2(int k)
		{
			// KEY2 is read only by the non-consuming checks below.
			KEY2 = k;
		}
		public void reset2()
		{
			KEY2 = -222;
		}
		public bool SelectPad()
		{
			// Uses the same keypad mapping as Select(), but reads KEY2 and never clears it.
			if (KEY2 == D_SELECT || KEY2 == D_5) { return true; }
			return false;
		}
		public bool DownPad()
		{
			if (KEY2 == D_DOWN || KEY2 == D_8) { return true; }
			return false;
		}
		public bool LeftPad()
		{
			if (KEY2 == D_LEFT || KEY2 == D_4) { return true; }
			return false;
		}
		public bool UpPad()
		{
			if (KEY2 == D_UP || KEY2 == D_2) { return true; }
			return false;
		}
		public bool RightPad()
		{
			if (KEY2 == D_RIGHT || KEY2 == D_6) { return true; }
			return false;
		}

		//PAD2------------------------------
		public bool UPpad2()
		{
			if (KEY2 == D_UP) { return true; }
			return false;
		}
		public bool DOWNpad2()
		{
			if (KEY2 == D_DOWN) { return true; }
			return false;
		}
		public bool LEFTpad2()
		{
			if (KEY2 == D_LEFT) { return true; }
			return false;
		}
		public bool RIGHTpad2()
		{
			if (KEY2 == D_RIGHT) { return true; }
			return false;
		}
		public bool SELECTpad2()
		{
			if (KEY2 == D_SELECT) { return true; }
			return false;
		}
		public bool num0pad2()
		{
			if (KEY2 == D_0) { return true; }
			return false;
		}
		public bool num1pad2()
		{
			if (KEY2 == D_1) { return true; }
			return false;
		}
		public bool num2pad2()
		{
			if (KEY2 == D_2) { return true; }
			return false;
		}
		public bool num3pad2()
		{
			if (KEY2 == D_3) { return true; }
			return false;
		}
		public bool num4pad2()
		{
			if (KEY2 == D_4) { return true; }
			return false;
		}
		public bool num5pad2()
		{
			if (KEY2 == D_5) { return true; }
			return false;
		}
		public bool num6pad2()
		{
			if (KEY2 == D_6) { return true; }
			return false;
		}
		public bool num7pad2()
		{
			if (KEY2 == D_7) { return true; }
			return false;
		}
		public bool num8pad2()
		{
			if (KEY2 == D_8) { return true; }
			return false;
		}
		public bool num9pad2()
		{
			if (KEY2 == D_9) { return true; }
			return false;
		}
		public bool ASTpad2()
		{
			if (KEY2 == D_AST) { return true; }
			return false;
		}
		public bool POUpad2()
		{
			if (KEY2 == D_POU) { return true; }
			return false;
		}
    }
