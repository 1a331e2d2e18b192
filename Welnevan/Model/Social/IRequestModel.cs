/*
 * Read-only view of a social request: id, creation time, a long lifetime, sender id and name, and
 * its REQUEST_TYPE.
 */
using System;

namespace Welnevan.Model.Social
{
    public interface IRequestModel
    {
        string id { get; }

        DateTime creationTime { get; }

        long lifetime { get; }

        string FromPlayerId { get; }

        string FromPlayerName { get; }

        REQUEST_TYPE type { get; }
    }
}
