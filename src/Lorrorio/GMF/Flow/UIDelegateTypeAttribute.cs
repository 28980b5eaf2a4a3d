/*
 * PropertyAttribute carrying one UIDelegateType, fixed in the constructor and read back through
 * TargetType.
 */
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    public sealed class UIDelegateTypeAttribute : PropertyAttribute
    {
        private UIDelegateType _targetType;

        public UIDelegateTypeAttribute(UIDelegateType targetType)
        {
            _targetType = targetType;
        }
        public UIDelegateType TargetType
        {
            get { return _targetType; }
        }

    }
}
