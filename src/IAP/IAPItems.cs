using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace IAP
{
    public abstract class IAPItemsBase : MonoBehaviour, IIAPEvent
    {
        /// <summary>
        /// One item template, let us know what and how we generate the item.
        /// </summary>
        public IAPItemBase iapItemTemplate;

        /// <summary>
        /// IAP item list
        /// </summary>
        public List<IAPItemBase> iapItems;

        #region IIAPEvent

        /// <summary>
        /// IIAPEvent for OnQueryInventorySucceeded.
        /// </summary>
        void IIAPEvent.OnQueryInventorySucceeded(List<IAPInfo> infos)
        {
            // sort
            infos.Sort((a, b) => Comparer.Default.Compare(a.SKU, b.SKU));

            // update every info
            infos.ForEach(updateIAPItem);

            // invoke
            TryStartCoroutine(queryInventoryFinishedCoroutine(true, null));
        }

        /// <summary>
        /// IIAPEvent for OnQueryInventoryFailed.
        /// </summary>
        void IIAPEvent.OnQueryInventoryFailed(string error)
        {
            TryStartCoroutine(queryInventoryFinishedCoroutine(false, error));
        }

        /// <summary>
        /// IIAPEvent for OnPurchaseSucceeded.
        /// </summary>
        void IIAPEvent.OnPurchaseSucceeded(IAPInfo info)
        {
            int idx = iapItems.FindIndex(item =>
            {
                if (item.Sku == info.Sku)
                {
                    item.Info.IsOwned = true;
                    return true;
                }
                return false;
            });

            if (idx != -1)
            {
                // invoke
                TryStartCoroutine(purchaseFinishedCoroutine(true, 0, null,
                    iapItems[idx]));
            }
        }

        /// <summary>
        /// IIAPEvent for OnPurchaseFailed.
        /// </summary>
        void IIAPEvent.OnPurchaseFailed(IAPInfo info, int code, string error)
        {
            int idx = iapItems.FindIndex(item => item.Sku == info.Sku);
            if (idx != -1)
            {
                // invoke
                TryStartCoroutine(purchaseFinishedCoroutine(false, code, error, iapItems[idx]));
            }
        }

        /// <summary>
        /// IIAPEvent for OnRestoreSucceeded.
        /// </summary>
        void IIAPEvent.OnRestoreSucceeded()
        {
            // invoke
            TryStartCoroutine(restoreFinishedCoroutine(true, null));
        }

        /// <summary>
        /// IIAPEvent for OnRestoreFailed.
        /// </summary>
        void IIAPEvent.OnRestoreFailed(string error)
        {
            // invoke
            TryStartCoroutine(restoreFinishedCoroutine(false, error));
        }

        void IIAPEvent.OnTransactionRestored(IAPInfo info)
        {
            // invoke
            TryStartCoroutine(transactionRestoredCoroutine(info));
        }

        #endregion

        #region Impliment it for your own

        protected abstract void QueryInventoryFinished(bool success, string error);

        protected abstract void PurchaseFinished(bool success, int code, string error, IAPItemBase item);

        protected abstract void RestoreFinished(bool success, string error);

        protected abstract void TransactionRestored(IAPInfo info);

        #endregion

        /// <summary>
        /// Monobehaviour.Awake()
        /// </summary>
        protected virtual void Awake()
        {
            IAPInitialize.IEvents.Add(this);
        }

        /// <summary>
        /// Monobehaviour.OnDestroy()
        /// </summary>
        protected virtual void OnDestroy()
        {
            IAPInitialize.IEvents.Remove(this);
        }

        /// <summary>
        /// Monobehaviour.OnEnable()
        /// </summary>
        protected virtual void OnEnable()
        {
            if (null != IAPInitialize.All)
            {
                (this as IIAPEvent).OnQueryInventorySucceeded(
                    IAPInitialize.All.FindAll((IAPInfo info) => { return false == info.Invisible; }));
            }
        }

        /// <summary>
        /// Update or create IAPItemBase from IAPSetup.
        /// </summary>
        /// <param name="info">IAP data info.</param>
        private void updateIAPItem(IAPInfo info)
        {
            int idx = iapItems.FindIndex(item => item.SKU == info.SKU);
            if (idx == -1)
            {
                // can't find, create new!
                if (iapItemTemplate && iapItemTemplate.GetComponent<IAPItemBase>())
                {
                    GameObject iapitem = (GameObject) Instantiate(iapItemTemplate.gameObject);
                    // parent
                    iapitem.transform.SetParent(iapItemTemplate.transform.parent);
                    // position & scale
                    iapitem.transform.localPosition = iapItemTemplate.transform.localPosition;
                    iapitem.transform.localScale = iapItemTemplate.transform.localScale;
                    // name
                    iapitem.name = string.Format("{0}_{1}", (int) info.SKU, info.SKU);
                    // register
                    IAPItemBase iapItem = iapitem.GetComponent<IAPItemBase>();
                    iapItem.SKU = info.SKU;
                    iapItem.Info = info;
                    iapItems.Add(iapItem);

                    // debug
                    DEBUG.LogWithTag("IAP", string.Format("IAPSKU:{0}|{1} update!", info.SKU, info.IsOwned));
                }
                else
                {
                    // error
                    DEBUG.LogErrorWithTag("IAP", string.Format(
                        "IAPSKU:{0} update failed! The iapItemTemplate is null or not contains 'IAPItemBase' component.",
                        info.SKU));
                }
            }
            else
            {
                // already exist in our list, update
                IAPItemBase iapItem = iapItems[idx];
                iapItem.name = string.Format("{0}_{1}", (int) info.SKU, info.SKU);
                iapItem.Info = info;

                // debug
                DEBUG.LogWithTag("IAP", string.Format("IAPSKU:{0}|{1} update!", info.SKU, info.IsOwned));
            }
        }

        /// <summary>
        /// Current game object is active, start coroutine,
        /// otherwise debug error.
        /// </summary>
        /// <param name="routine">The coroutine to call.</param>
        private void TryStartCoroutine(IEnumerator routine)
        {
            if (gameObject.activeSelf)
            {
                // start
                StartCoroutine(routine);
            }
            else
            {
                // inactive
                string routineName = "Coroutine";
                Regex pattern = new Regex(@".*?(<[^>]+>)", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                Match match = pattern.Match(routine.ToString());

                if (match.Success)
                {
                    routineName = match.Groups[1].ToString().Trim(new[] {'<', '>'});
                }

                DEBUG.LogErrorWithTag("IAP", string.Format("{0} couldn't be started because the game object '{1}' is inactive!", routineName, gameObject.name));
            }
        }

        private IEnumerator queryInventoryFinishedCoroutine(bool success, string error)
        {
            yield return new WaitForEndOfFrame();

            QueryInventoryFinished(success, error);
        }

        private IEnumerator purchaseFinishedCoroutine(bool success, int code, string error, IAPItemBase item)
        {
            yield return new WaitForEndOfFrame();

            PurchaseFinished(success, code, error, item);
        }

        private IEnumerator restoreFinishedCoroutine(bool success, string error)
        {
            yield return new WaitForEndOfFrame();

            RestoreFinished(success, error);
        }

        private IEnumerator transactionRestoredCoroutine(IAPInfo info)
        {
            yield return new WaitForEndOfFrame();

            TransactionRestored(info);
        }
    }

    public abstract class IAPRestoreBase : MonoBehaviour
    {
        protected virtual void Awake()
        {
            #if UNITY_ANDROID || UNITY_IPHONE || UNITY_IOS
            DEBUG.LogWithTag("IAP", "Restore supported on this platform.");
            // just initialize states
            transform.gameObject.SetActive(IAPInitialize.IsReady);
            IAPInitialize.OnReady += OnReady;
            #else
			DEBUG.LogWithTag("IAP", "Restore NOT supported on this platform!");
			transform.gameObject.SetActive(false);
		    #endif
        }

        protected virtual void OnDestroy()
        {
            IAPInitialize.OnReady -= OnReady;
        }

        protected virtual void OnReady()
        {
            transform.gameObject.SetActive(true);
        }

        public virtual bool Restore()
        {
            return IAPInitialize.Restore();
        }
    }
}
