/*
 * Moves contacts to another account one entry at a time. Each run takes the first entry of the
 * shared move list and builds a Contact carrying the person id, the destination account and the
 * single group membership, then sends it as an update. The update callback runs the task again
 * while entries remain, so the list is drained by a chain of Run calls. OnMoveFinished is called
 * once the list is empty.
 */
namespace MoveTaskRunners
{
    using CoreUtils.TaskMgr;
    using MoveTaskModels;
    using DALMEVIA.PCSuit;
    using System.Collections.Generic;
    using DALMEVIA.PCSuit;
    using DALMEVIA.PCSuit.Network.ConnectionService;
    using DALMEVIA.PCSuit.View.Contacts;

    internal class MoveContactTask : Task
    {
        private MoveTaskModels.MoveTaskItem mTaskItem;
        private AllContactInsertUpdateAdapter mInsertUpdateAdapter;

        public MoveContactTask(MoveTaskModels.MoveTaskItem taskItem)
        {
            this.mTaskItem = taskItem;
            this.mInsertUpdateAdapter = AllContactInsertUpdateAdapter.GetInstance();
        }

        public override void Run()
        {
            DALMEVIA.PCSuit.CacheMultiDeviceStatus status = DALMEVIA.PCSuit.CacheMultiDeviceStatus.GetInstance();
            DeviceConnectionStatus connectedStatus = status.GetConnectedStatus();

            if (this.mTaskItem != null)
            {
                // When the item is null or the device is in any other connection state, Run does
                // nothing and reports nothing.
                if ((connectedStatus == DeviceConnectionStatus.Conencted) || (connectedStatus == DeviceConnectionStatus.Smart) || (connectedStatus == DeviceConnectionStatus.OptimizedCnct))
                {
                    Contact contactItem = null;
                    // The move list is read and shortened under a lock on the task item, so other
                    // code locking the same item sees the removal; the update call itself runs
                    // outside the lock.
                    lock (this.mTaskItem)
                    {
                        MoveAccountGroup moveAccount;
                        if (((this.mTaskItem.MoveList != null) && (this.mTaskItem.MoveList.Count > 0)))
                        {
                            moveAccount = this.mTaskItem.MoveList[0];
                            // The entry is removed before it is checked, so an entry that fails
                            // the check is dropped rather than retried.
                            this.mTaskItem.MoveList.Remove(moveAccount);
                            if ((moveAccount != null) && ((moveAccount.groupMembers != null) && (moveAccount.destAccount != null)))
                            {
                                contactItem = new Contact();
                                Contact.Person person = new Contact.Person();
                                // The person id and raw id come from the membership record; only
                                // the account name and type come from the destination.
                                person._id = moveAccount.groupMembers.personID;
                                person.account_name = moveAccount.destAccount.account_name;
                                person.account_type = moveAccount.destAccount.account_type;
                                contactItem.person = person;
                                contactItem.raw_id = moveAccount.groupMembers._id;
                                contactItem.groupsMember = new List<Contact.GroupMember>();
                                contactItem.groupsMember.Add(moveAccount.groupMembers);
                            }
                        }
                    }
                    if (contactItem == null)
                    {
                        // A dropped entry or an already empty list ends the chain here, even if
                        // other entries remain.
                        CoreUtils.Common.LogEx.WARN("[Contact]", "Move Account's para is null");
                        this.OnMoveFinished(null, null);
                    }
                    else
                    {
                        this.mInsertUpdateAdapter.UpdateContact(contactItem, new UpdateContactCallback(this.OnContactUpdated));
                    }
                }
            }
        }
        public override void Dispose()
        {
        }
        /// <summary>
        /// Update errors in errorMessage are not checked; the next entry runs regardless.
        /// </summary>
        private void OnContactUpdated(string errorMessage, Contact updatedContact)
        {
            bool listEmpty = true;
            lock (this.mTaskItem)
            {
                // Only whether entries remain is checked; the next Run takes whichever entry is
                // then at the front.
                if (((this.mTaskItem.MoveList != null) && (this.mTaskItem.MoveList.Count > 0)))
                {
                    listEmpty = false;
                }
            }
            if (listEmpty)
            {
                this.OnMoveFinished(null, null);
            }
            else
            {
                this.Run();
            }
        }

        public void OnMoveFinished(string errorMessage, List<Contact> movedContact)
        {
        }
    }
}
