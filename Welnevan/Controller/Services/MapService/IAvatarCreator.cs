/*
 * Creates avatars for an index, given a list of IMapAvatar and a parent GameObject.
 */
using System.Collections.Generic;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.MapService
{
    public interface IAvatarCreator
    {
        void Create(List<IMapAvatar> avatars, GameObject parent, int index);
    }
}
