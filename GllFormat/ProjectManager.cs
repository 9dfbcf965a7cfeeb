/*
 * Tracks open project files and gives callers integer handles that combine a document Id with a
 * slot index. Opening a path that is already open reuses its ProjectSlot and only adds a new slot.
 * The intended call order is open, then SelectDocument to make a document and slot active, then
 * CloseDocument, which removes that active slot and drops the document once it has no slots left.
 */
using System;

namespace GllFormat
{
    public class ProjectManager
    {
        private ProjectSlotList documents = null;
        private ProjectSlot activeDocument = null;
        private const string FileExtension = ".gll";
        private const int MaxDocuments = 10000;
        // Constructor
        public ProjectManager()
        {
            documents = new ProjectSlotList();
        }
        // Properties
        public ProjectSlotList Documents
        {
            get { return documents; }
        }
        public ProjectSlot ActiveDocument
        {
            get { return activeDocument; }
        }
        // Methods
        private bool EncodeHandle(int documentId, int slotIndex, out int handle)
        {
            // Example: documentId 3 and slotIndex 2 give handle 3002; DecodeHandle turns 3002 back
            // into slot 2 and id 3.
            handle = (1000 * documentId) + slotIndex;
            return true;
        }

        private bool DecodeHandle(int handle, out int documentId, out int slotIndex)
        {
            slotIndex = handle % 1000;
            documentId = (handle - slotIndex) / 1000;
            return true;
        }
        public int OpenPath(string fileName)
        {
            // The extension check ignores case, so an existing ".GLL" suffix is kept and ".gll" is
            // not appended.
            bool hasExtension = fileName.EndsWith(FileExtension, StringComparison.OrdinalIgnoreCase);
            return OpenFile(fileName, hasExtension);
        }
        public int OpenFile(string fileName, bool hasExtension)
        {
            if (!hasExtension)
                fileName += FileExtension;
            if (documents.Count == MaxDocuments)
                return -1;
            int id, slotIndex;
            // This lookup compares paths exactly and is case-sensitive, so the same file written
            // with different case opens as a separate document.
            int position = documents.FindIndexByPath(fileName);
            if (position < 0)
            {
                id = 1;
                // Picks the lowest unused Id from 1 upward; the count check above guarantees a
                // free Id exists.
                for (; id <= MaxDocuments; id++)
                {
                    if (documents.FindIndexById(id) == -1)
                        break;
                }
                ProjectSlot document = new ProjectSlot();
                document.Id = id;
                document.Path = fileName;
                // If the file cannot be read, nothing is added and -1 is returned.
                if (document.OpenDocument(fileName) < 0)
                    return -1;
                documents.Add(document);
                position = documents.Count - 1;
            }
            // Each successful open adds a new slot, so opening the same path twice yields two
            // different handles.
            slotIndex = documents[position].AddSlot();
            if (slotIndex < 0)
                return -1;
            int handle;
            if (!EncodeHandle(documents[position].Id, slotIndex, out handle))
                return -1;
            return handle;
        }
        public bool TryGetSlot(int handle, out ProjectSlot document, out SpeakerSlot slot)
        {
            document = null;
            slot = null;
            int documentId, slotIndex;
            if (!DecodeHandle(handle, out documentId, out slotIndex))
                return false;
            int position = documents.FindIndexById(documentId);
            if (position < 0)
                return false;
            document = documents[position];
            int slotPosition = document.Slots.IndexOfSlot(slotIndex);
            if (slotPosition < 0)
                return false;
            slot = document.Slots[slotPosition];
            return true;
        }
        public int SelectDocument(int handle)
        {
            int position, documentId, slotIndex;
            if (!DecodeHandle(handle, out documentId, out slotIndex))
                return -1;
            if (documentId > MaxDocuments)
                return -1;
            position = documents.FindIndexById(documentId);
            if (position == -1)
                return -1;
            if (documents[position].SelectSlot(slotIndex) == -1)
                return -1;

            activeDocument = documents[position];
            return 0;
        }
        public int CloseDocument()
        {
            if (activeDocument == null)
                return -1;
            // Calls RemoveSlot, which removes the document's own active slot, so SelectDocument
            // must have been called first for the right slot to go.
            int position = documents.FindIndexById(activeDocument.Id);
            if (position == -1)
                return -1;
            documents[position].RemoveSlot();

            if (documents[position].Slots.Count == 0)
                documents.RemoveAt(position);

            activeDocument = null;
            return 0;
        }
        public static void RunDemo()
        {
            ProjectManager manager = new ProjectManager();
            string fileName = "U:/EASE SpeakerLab/Reference Projects/2Way-LR.gll";
            // Shows the expected sequence; the returned status codes are not checked.
            int handle = manager.OpenPath(fileName);
            int selected = manager.SelectDocument(handle);
            int closed = manager.CloseDocument();
        }
    }
}
