/*
 * Holds the label of a buy button; no behaviour is defined here.
 */
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

public class FullVersionMenuController : MonoBehaviour {

	public UILabel buyButtonLabel;

}
