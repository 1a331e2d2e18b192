/*
 * Walks a list of boards one at a time. It fetches each board from the server and, where its
 * Conversion field is 2, sets it to 3 and uploads the board again. The public Fix copies the list,
 * drops boards whose Id is 279 and fills the shared queue. The private Fix then dequeues one entry
 * per call and is called again only from a request's success path, so at most one board request is
 * in flight at a time. When the queue is empty it logs a final line.
 */
using Welnevan.CarEditor.Services;
using Welnevan.CarEditor.Services.Http.Requests;
using Welnevan.Model.Game.Board;
using System;
using System.Collections.Generic;
using Welnevan.CarEditor.Models;
using UnityEngine;
using System.Collections.ObjectModel;

namespace Welnevan.CarEditor.View
{
    public class BoardsFixer
    {
        private IEditorServices services;

        public BoardsFixer(IEditorServices services)
        {
            this.services = services;
        }

        public void Fix(ReadOnlyCollection<BoardListDto> collection)
        {
            // The incoming ReadOnlyCollection cannot be modified, so it is copied to a List before
            // RemoveAll.
            var list = new List<BoardListDto>(collection);
            list.RemoveAll((BoardListDto l) => l.Id == 279);

            // Each public call replaces the queue. The private Fix reads only this field, so a
            // second call while a run is in progress redirects that run to the new queue.
            que = new Queue<BoardListDto>(list);
            Fix();
        }

        private Queue<BoardListDto> que;

        private void Fix()
        {
            Debug.Log("Left: " + que.Count);
            // A null dto stands for an empty queue and ends the chain.
            BoardListDto dto = que.Count > 0 ? que.Dequeue() : null;

            if (dto != null)
            {
                Debug.Log("Process: " + dto.name);
                services.HttpService.Send(new GetBoard(dto.Id), response =>
                {
                    // Boards are rewritten only when Conversion is exactly 2. Any other value is
                    // logged and skipped, and the chain still moves on.
                    if (response.DataDto.Data.Conversion == 2)
                    {
                        response.DataDto.Data.Conversion = 3;
                        // The next board is requested only after this save succeeds, which keeps
                        // the uploads strictly sequential.
                        SaveBoard(response.DataDto.Data, (SaveBoard s) => { Debug.Log("Finished: " + dto.name); Fix(); });
                    }
                    else
                    {
                        Debug.Log("#skip# Skip: " + dto.name +  "\t\tversion: " + response.DataDto.Data.Conversion);
                        Fix();
                    }

                }, (int code) =>
                {
                    Debug.Log("error: " + code);

                });
            }
            else
                Debug.Log("-----DONE------");
        }

        /// <summary>
        /// Sends the board as the text from boardData.ToString() in an HTTP PUT to the URL built
        /// for the SaveBoard request. The raw response goes to request.OnSuccess, and onSuccess is
        /// attached to the request as its SuccessCallback. Errors are only logged.
        /// </summary>
        public void SaveBoard(BoardData boardData, Action<SaveBoard> onSuccess)
        {
            var request = new SaveBoard(boardData.Id, boardData.ToString());
            
            request.SuccessCallback = onSuccess;
            var uwr = UnityEngine.Networking.UnityWebRequest.Put(services.UrlBuilderService.CreateURL(request), request.Build());
            services.Controller.Send(uwr, (string response) => request.OnSuccess(response), (string e) => { 

                Debug.Log("error: " + e); 
            });
        }
    }
}
