using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    // The UIStateReference is the key used to identifies UIState components. It consists of a name - expected to be customized for each state - 
    // and a unique Id auto-generated when the UIState is registered to the UIManager.
    // The need of such key is to make it possible to retrieve a state directly from its StateRef. This is really useful in many situation such
    // as Modal being shown.
    [Serializable]
    public partial struct UIStateReference
    {
        /// <summary>
        /// Sentinel values used by Unassigned. GenerateId treats InvalidId like a missing id.
        /// </summary>
        private const string InvalidName = "Unassigned";
        private const string InvalidId = "Invalid";

        [SerializeField] private string _name;
        [SerializeField, HideInInspector] private string _id;

        /// <summary>
        /// Default has null name and id. It compares equal to any other reference with a null id.
        /// </summary>
        public static readonly UIStateReference Default = new UIStateReference();
        public static readonly UIStateReference Unassigned = new UIStateReference
        {
            _id = InvalidId,
            _name = InvalidName,
            _nameWasUpdated = false
        };

        /// <summary>
        /// Not serialized, so the name is refreshed once per play session on its first read in play
        /// mode.
        /// </summary>
        private bool _nameWasUpdated;

        private UIStateReference(string name)
        {
            _name = name;
            _id = Guid.NewGuid().ToString();
            _nameWasUpdated = false;
        }

        public string Name
        {
            get
            {
                if (!_nameWasUpdated && Application.isPlaying)
                {
                    UpdateName();
                    _nameWasUpdated = true;
                }

                return _name;
            }
        }

        public string Id
        {
            get { return _id; }
        }

        public static bool DefaultOrUnassigned(UIStateReference sr)
        {
            return sr == Default || sr == Unassigned;
        }

        /// <summary>
        /// Leaves any real id unchanged. Only an empty id, null id or the Invalid sentinel gets a
        /// fresh Guid.
        /// </summary>
        public void GenerateId()
        {
            if (string.IsNullOrEmpty(_id) || _id == InvalidId)
            {
                _id = Guid.NewGuid().ToString();
            }
        }

        /// <summary>
        /// Equality depends on the id alone, so two references with different names but the same id
        /// are equal.
        /// </summary>
        public static bool operator ==(UIStateReference lhs, UIStateReference rhs)
        {
            // Both arguments are boxed separately, so for this struct this check and the null
            // check below never decide the result. Only the id comparison does.
            if (ReferenceEquals(lhs, rhs))
            {
                return true;
            }

            if ((object)lhs == null || (object)rhs == null)
            {
                return false;
            }

            return lhs._id == rhs._id;
        }

        public static bool operator !=(UIStateReference lhs, UIStateReference rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (!(obj is UIStateReference))
            {
                return false;
            }

            UIStateReference other = (UIStateReference)obj;
            return _id == other._id;
        }

        public bool Equals(UIStateReference sr)
        {
            if ((object)sr == null)
            {
                return false;
            }

            return _id == sr._id;
        }

        public override int GetHashCode()
        {
            // Based on the id to match the equality operators. Null ids hash to 0.
            return _id != null ? _id.GetHashCode() : 0;
        }
    }
}
