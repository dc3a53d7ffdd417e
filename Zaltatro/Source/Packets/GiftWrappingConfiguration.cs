/*
 * Sends fixed gift-wrapping settings: wrapping enabled at price 5, then four count-prefixed id
 * lists built from ranges. Each count written before a loop must equal that loop's length.
 */
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class GiftWrappingConfiguration : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get
            {
                return Events.GiftWrappingConfiguration;
            }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            Init(Composers.GiftWrapping);
            AppendBool(true); // isWrappingEnabled
            AppendInt32(5); // wrappingPrice
            AppendInt32(10); // numStickerPieces
            // The loop writes ids 3372 through 3381, which is ten values and matches the count of
            // 10 above.
            for (int i = 3372; i < 3382; i++) // stickerIds
            {
                AppendInt32(i);
            }
            AppendInt32(7); // numBoxTypes
            for (int i = 0; i < 7; i++) // boxIds
            {
                AppendInt32(i);
            }
            AppendInt32(11); // numRibbonTypes
            for (int i = 0; i < 11; i++) // ribbonIds
            {
                AppendInt32(i);
            }
            AppendInt32(7); // numFreeWrappings
            // The free wrappings are ids 187 through 193, seven values.
            for (int i = 187; i < 194; i++) // freeWrappings
            {
                AppendInt32(i);
            }
            Send(Session);
        }
    }
}
