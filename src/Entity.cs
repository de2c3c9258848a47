using System;
using SFML.Graphics;
using System.Collections.Generic;

namespace KinectArtillery.Main
{
    /// <summary>
    /// Base for everything kept in an EntityList; removal is only flagged here so the list can
    /// defer it until iteration ends.
    /// </summary>
    public abstract class Entity
    {
        public abstract void Update(float elapsedTime);

        public abstract void Draw(RenderTarget renderTarget);

        #region Game

        protected Game game { get; private set; }

        #endregion Game

        #region EntityLifetime

        /// <summary>
        /// Set only by a Remove call made while the owning list is iterating; entities can check it
        /// to skip work in the rest of that pass.
        /// </summary>
        public Boolean MarkedForRemoval { get; private set; }

        protected Entity(Game game)
        {
            this.game = game;
        }

        public virtual void Added()
        { }

        public virtual void Removed()
        { }

        public void MarkForRemoval()
        {
            MarkedForRemoval = true;
        }

        #endregion EntityLifetime
    }

    /// <summary>
    /// Somewhat of an artificial construct to only allow entity actions between iterations.
    /// Also makes it possible to add more entities during a game update within an iteration.
    /// </summary>
    public class EntityList<TEntity> where TEntity : Entity
    {
        #region Locking System

        /// <summary>
        /// Counts the ForEach calls in progress; it is above zero only inside ForEach, and can rise
        /// above one if a callback calls ForEach on the same list again.
        /// </summary>
        protected int lockCounter;

        protected Boolean IsLocked
        {
            get
            {
                return lockCounter > 0;
            }
        }

        #endregion Locking System

        #region Entity Lists

        protected List<TEntity> entities;

        protected List<TEntity> addList;

        protected List<TEntity> removeList;

        public EntityList()
        {
            entities = new List<TEntity>();
            addList = new List<TEntity>();
            removeList = new List<TEntity>();
            lockCounter = 0;
        }

        /// <summary>
        /// While iterating, the new entity is queued and is first visited by the next ForEach or
        /// CreateCopy.
        /// </summary>
        public void Add(TEntity entity)
        {
            lock (this)
            {
                if (IsLocked)
                {
                    // If our list of Entities is locked, then add them to a temporary list
                    addList.Add(entity);
                }
                else
                {
                    // Add them directly into the list of Entities since there aren't any outstanding updates
                    // being made to it.
                    entities.Add(entity);
                }
            }
        }

        public void AddRange(IEnumerable<TEntity> collection)
        {
            lock (this)
            {
                if (IsLocked)
                {
                    // If our list of Entities is locked, then add them to a temporary list
                    addList.AddRange(collection);
                }
                else
                {
                    // Add them directly into the list of Entities since there aren't any outstanding updates
                    // being made to it.
                    entities.AddRange(collection);
                }
            }
        }

        /// <summary>
        /// While iterating, the entity stays in the list for the rest of the pass and is only
        /// flagged; outside iteration removal is immediate and no flag is set.
        /// </summary>
        public void Remove(TEntity entity)
        {
            lock (this)
            {
                if (IsLocked)
                {
                    // If our list of Entities is locked, then add them to our removeList.
                    removeList.Add(entity);
                    entity.MarkForRemoval();
                }
                else
                {
                    // Remove it directly from the list of Entities since there aren't any outstanding updates
                    // being made to it.
                    entities.Remove(entity);
                }
            }
        }

        /// <summary>
        /// Unlike Remove, the deferred path here does not mark the entities for removal.
        /// </summary>
        public void RemoveRange(IEnumerable<TEntity> collection)
        {
            lock (this)
            {
                if (IsLocked)
                {
                    // If our list of Entities is locked, then add them to our removeList.
                    removeList.AddRange(collection);
                }
                else
                {
                    // Remove them directly from the list of Entities
                    foreach (TEntity entity in collection)
                    {
                        entities.Remove(entity);
                    }
                }
            }
        }

        #endregion Entity Lists

        #region Update methods

        public void Update(float elapsedTime)
        {
            // Execute the function on all entries.
            // Done to lock the entity list while updating.
            // That is bad for scalability because multiple calls to
            // this function are exclusive then.
            // But that's the downside of updating entries inline instead
            // of periodically.
            ForEach((TEntity entity) => entity.Update(elapsedTime));
        }

        #endregion Update methods

        #region Draw methods

        public void Draw(RenderTarget renderTarget)
        {
            // Execute the function on all entries.
            // Done to lock the entity list while drawing.
            // That is bad for scalability because multiple calls to
            // this function are exclusive then.
            // But that's the downside of updating entries inline instead
            // of periodically.
            ForEach((TEntity entity) => entity.Draw(renderTarget));
        }

        #endregion Draw methods

        #region Exclusive entity list call

        /// <summary>
        /// Holds the list's monitor for the whole pass, so other threads block until every callback
        /// returns; the same thread may reenter because C# locks are reentrant.
        /// </summary>
        public void ForEach(Action<TEntity> function)
        {
            lock (this)
            {
                // Update our list now in case any changes have been made to it.
                UpdateLists();

                // Then, bump up our lock.
                ++lockCounter;

                // go through our lists and work out what's in and out.
                entities.ForEach(function);

                // Then bump down our lock
                --lockCounter;
            }
        }

        #endregion Exclusive entity list call

        #region Copy methods

        /// <summary>
        /// Flushes pending adds and removes first, so the copy shows the list as the next iteration
        /// would see it.
        /// </summary>
        public List<TEntity> CreateCopy()
        {
            List<TEntity> copy;

            lock (this)
            {
                UpdateLists();
                copy = new List<TEntity>(entities);
            }

            return copy;
        }

        #endregion Copy methods

        /// <summary>
        /// Pending adds are applied before pending removes, so an entity added and removed during
        /// one pass does not remain in the list.
        /// </summary>
        protected void UpdateLists()
        {
            // Do nothing if we're locked.
            if (lockCounter > 0)
                return;

            if (addList.Count > 0)
            {
                // Add our new items to the list.
                entities.AddRange(addList);
                addList.Clear();
            }

            if (removeList.Count > 0)
            {
                // Remove our removed items from the list.
                foreach (TEntity entity in removeList)
                {
                    entities.Remove(entity);
                }
                removeList.Clear();
            }
        }
    }
}
