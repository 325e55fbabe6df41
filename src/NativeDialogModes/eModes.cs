/*
 * Lists two dialog modes; the second one implicitly takes the value 1.
 */
using UnityEngine;

namespace NativeDialogModes {
	public enum eModes {
		WEBVIEW_DIALOG_MODE = 0,
		FAST_APP_SWITCH_SHARE_DIALOG,
	}
}
