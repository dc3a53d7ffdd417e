/*
 * Answers the pet inventory request by writing two constant 1s and the pet count, then each pet
 * through Pet.SerializeInventory, before a single Send.
 */
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using System.Collections.Generic;
using Zaltatro.Source.Game.Pets;

namespace Zaltatro.Source.Packets
{
    class PetInventory : ServerMessage, IMessageEvent
    {
        public int Id { get { return 3237; } }
        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            List<Pet> Pets = Session.User.InventoryComponent.GetPets();

            Init(2244);
            AppendInt32(1);
            AppendInt32(1);
            AppendInt32(Pets.Count);
            Pets.ForEach(x => x.SerializeInventory(this));
            Send(Session);
        }
    }
}
