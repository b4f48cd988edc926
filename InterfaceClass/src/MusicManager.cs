using InterfaceClass;
using UnityEngine;

// The app's payment component (recharge dialog and billing connection). Billing is not rebuilt here:
// nothing can be bought, so the account stays unpaid and no licence is granted.
public class MusicManager : MonoBehaviour
{
	private const string NotAvailable = "Billing is not available in this build.";

	public void ShowRechargeDialog()
	{
		Debug.Log(NotAvailable);
		ConfirmDialog dialog = new ConfirmDialog(true);
		dialog.Settitle(NotAvailable);
		dialog.show();
	}

	public void ConnectSocket()
	{
		Debug.Log(NotAvailable + " (ConnectSocket)");
	}

	public void BeginPurchase()
	{
		Debug.Log(NotAvailable + " (BeginPurchase)");
	}

	public void CloseSocket()
	{
		Debug.Log(NotAvailable + " (CloseSocket)");
	}
}
