/*
 * DoJa 3 work helper: sets both soft-key labels at once ("" clears one).
 */
using System;

public class tips_Doja3_work {

	/**
	 * ソフトキーの文字
	 * @param	soft1	左  soft2	右
	 */
	public void setSoftLabel(Frame f, String soft1, String soft2) {
		f.setSoftLabel(Frame.SOFT_KEY_1, soft1);
		f.setSoftLabel(Frame.SOFT_KEY_2, soft2);
	}
}
