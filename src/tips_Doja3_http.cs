/*
 * DoJa 3 web helper: opens a page in the browser.
 */
using System;

public class tips_Doja3_http {

	public void browser(String url) {
		UnityEngine.Application.OpenURL(url);
	}
}
