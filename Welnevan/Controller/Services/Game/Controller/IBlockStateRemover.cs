/*
 * Declares a disposable contract to decrease, remove, or remove without animation, each acting on
 * one IFieldModel.
 */
using System;
using Welnevan.Controller.Services.Game.Model;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IBlockStateRemover : IDisposable
    {
        void Decrease(IFieldModel field);
        void Remove(IFieldModel field);
        void RemoveWithoutAnim(IFieldModel field);
    }
}
