using System.Collections.Generic;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace IAP
{
	public abstract class IAPItemBase : MonoBehaviour
	{
		/// <summary>
		/// SKU from IAPSetup.
		/// </summary>
		public IAPSKU SKU;

		/// <summary>
		/// This item information.
		/// </summary>
		private IAPInfo _Info;

		/// <summary>
		/// Item info.
		/// </summary>
		public virtual IAPInfo Info 
        {
			get
			{
				return _Info;
			}
			set
			{
				_Info = value;
				// Every assignment toggles the GameObject. It is shown only for a non-null Info
				// that is not owned.
				transform.gameObject.SetActive(Info != null && !Info.IsOwned);
			}
		}

		/// <summary>
		/// Monobehaviour.Awake()
		/// </summary>
		protected virtual void Awake ()
		{
			// An undefined SKU keeps the item hidden from Awake on.
			if(SKU == IAPSKU.Undefined)
			{
				DEBUG.LogWarningWithTag("IAP", string.Format("IAPItem [{0}] undefined IAPSKU!", gameObject.name));
				transform.gameObject.SetActive(false);
			}
			else
			{
				// Info is null unless it was assigned before Awake, so the item starts hidden
				// until Info is set.
				transform.gameObject.SetActive(Info != null && !Info.IsOwned);
			}
		}

		/// <summary>
		/// IAPSKU.ToString().
		/// property getter.
		/// </summary>
		public string Sku
		{
			get{ return SKU.ToString(); }
		}

		/// <summary>
		/// <para>
		/// Purchase current item by its sku.
		/// You should use the Info property to display prices, etc. Not the sku.
		/// </para>
		/// For display, purposes, etc, you should use the Info Information retrieved in 
		/// IIAPEvent.OnQueryInventorySucceeded(List<IAPInfo> infos) 
		/// or
		/// IAPItemBase.info
		/// </summary>
		/// <returns>If purchase invoked successfully.</returns>
		public virtual bool Purchase(bool? useOnlinePay = null)
		{
			// A null useOnlinePay is passed through unchanged.
			return IAPInitialize.Purchase(SKU, useOnlinePay);
		}
	}

   
}
