/*
 * Shows a live camera feed and lets the user snap, keep or discard still images, saving each kept
 * one as a JPEG for the current account. The constructor lists the DirectShow video input devices
 * in the combo box and starts the selected one in the video player. Each frame is stamped with the
 * time; Snap sets a static flag, and the frame thread then hands the next frame to the UI thread
 * through Invoke, where copies are shown and held for saving. Keep gives the file the next free
 * image number for the account (at most nine) and writes it to the image folder. Choosing another
 * camera after the form is shown restarts capture and stores the choice in the settings table;
 * closing the form stops capture.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;

using AForge.Video;
using AForge.Video.DirectShow;


namespace Fenvilia
{
    /// <summary>
    /// Captures camera snapshots and saves them as images of the current account.
    /// </summary>
    public class frmAddImage : System.Windows.Forms.Form
    {
        // collection of video devices
        private FilterInfoCollection videoDevices;
        // video device
        private VideoCaptureDevice videoDevice;
        // list of video capabilities
        private VideoCapabilities[] snapshotCapabilities;
        // needed snapshot
        private static bool needSnapshot = false;
        // usbcamera
        private static string _usbcamera;

        public int i_Account_UniqueID;

        /// <summary>
        /// Holds the selected combo index as a string, which OpenCamera converts back to an int to
        /// pick the device; the backing field is static, so every instance of the form shares it.
        /// </summary>
        public string usbcamera
        {
            get { return _usbcamera; }
            set { _usbcamera = value; }
        }

        /// <summary>
        /// OpenCamera appends every device name here each time it runs, so the list grows with
        /// repeated camera switches.
        /// </summary>
        private ArrayList listCamera = new ArrayList();
        /// <summary>
        /// Stays false until the Shown event, so selection changes made while the form is being
        /// built are ignored by comboBoxCameras_SelectedIndexChanged.
        /// </summary>
        private bool b_Form_Shown;
        /// <summary>
        /// Clone of the last snapshot, kept apart from the picture box image; Keep saves this
        /// bitmap, and Discard leaves it in place until the next snapshot replaces it.
        /// </summary>
        public Bitmap g_image;

        /// <summary>
        /// Set by the constructor when no video input devices are found; the form is still built in
        /// that case, just without an open camera.
        /// </summary>
        public Boolean b_No_Cameras_Available;

        private System.ComponentModel.IContainer components;
        private Button buttonDiscardImage;
        private AForge.Controls.VideoSourcePlayer videoSourcePlayer1;
        private Label labelChooseCamera;
        private ComboBox comboBoxCameras;
        private Button buttonClose;
        private PictureBox pictureBoxCaptured;
        private Button buttonKeepImage;
        private Button buttonSnapImage;
        private Button buttonCloseCamera;
        private Button buttonOpenCamera;

        /// <summary>
        /// Signature used to marshal a captured frame from the frame thread to the UI thread
        /// through Control.Invoke.
        /// </summary>
        public delegate void CaptureSnapshotManifast(Bitmap image);


        /// <summary>
        /// InitializeComponent must run first because getListCameraUSB fills comboBoxCameras; since
        /// b_Form_Shown is still false, the selection made there neither reopens the camera nor
        /// writes the setting.
        /// </summary>
        public frmAddImage()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            b_No_Cameras_Available = false;

            if (getListCameraUSB() == 0)
            {
                MessageBox.Show("No Cameras are available.  Cannot add new Images.", "No Cameras");
                b_No_Cameras_Available = true;
            }
            else
            {
                OpenCamera();
            }

            buttonSnapImage.Enabled = true;
            buttonKeepImage.Enabled = false;
            buttonDiscardImage.Enabled = false;                
        }

        /// <summary>
        /// Enumerates DirectShow video input devices into the combo box and returns how many it
        /// found; with none, it adds a placeholder entry and returns 0.
        /// </summary>
        private int getListCameraUSB()
        {
            int idevices = 0;


            //get camera added device in USB
            videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            if (videoDevices.Count != 0)
            {
                // add all devices to combo
                foreach (FilterInfo device in videoDevices)
                {
                    comboBoxCameras.Items.Add(device.Name);
                    ++idevices;
                }
            }
            else
            {
                comboBoxCameras.Items.Add("No DirectShow devices found");
            }

            // Reselects the camera saved by an earlier session if its name is still listed,
            // otherwise falls back to the first entry, which is the placeholder when no device
            // exists.
            int index = comboBoxCameras.FindStringExact(Globals.sSelectedCameraName);
            if (index > -1)
            {
                comboBoxCameras.SelectedIndex = index;
            }
            else
            {
                comboBoxCameras.SelectedIndex = 0;
            }

            return idevices;

        }

        /// <summary>
        /// Stops the camera before closing.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            CloseCurrentVideoSource();

            buttonKeepImage.Enabled = false;
            buttonSnapImage.Enabled = false;
            buttonDiscardImage.Enabled = false;

            Close();

        }

        // Open video source
        private void OpenCamera()
        {
            // Any failure here, such as an index with no matching device, is caught and shown as
            // the full exception text.
            try
            {
                // The combo index is reused as an index into a fresh enumeration, so both listings
                // must order the devices the same way.
                usbcamera = comboBoxCameras.SelectedIndex.ToString();

                videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
                if (videoDevices.Count != 0)
                {
                    // add all devices to the list
                    foreach (FilterInfo device in videoDevices)
                    {
                        listCamera.Add(device.Name);
                    }

                }
                else
                {
                    MessageBox.Show("No camera devices found");
                }

                videoDevice = new VideoCaptureDevice(videoDevices[Convert.ToInt32(usbcamera)].MonikerString);

                // get snapshot capabilities
                snapshotCapabilities = videoDevice.SnapshotCapabilities;

                // open it
                OpenVideoSource(videoDevice);

                buttonKeepImage.Enabled = false;
                buttonSnapImage.Enabled = true;
                buttonDiscardImage.Enabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// Open video source
        /// </summary>
        /// <param name="source">Video source to open</param>
        public void OpenVideoSource(IVideoSource source)
        {
            // Closing the previous source first ensures only one source feeds the player at a
            // time; any exception is swallowed.
            try
            {
                // set busy cursor
                this.Cursor = Cursors.WaitCursor;

                // close previous video source
                CloseCurrentVideoSource();

                // start new video source
                videoSourcePlayer1.VideoSource = source;
                videoSourcePlayer1.Start();

                // reset Busy cursor
                this.Cursor = Cursors.Default;
            }
            catch
            {

            }


        }

        /// <summary>
        /// Close video source if it is running
        /// </summary>
        public void CloseCurrentVideoSource()
        {
            // Requests a stop, then polls every 100 ms up to 30 times (about three seconds) before
            // forcing Stop; the wait blocks the calling thread.
            try
            {
                if (videoSourcePlayer1.VideoSource != null)
                {
                    videoSourcePlayer1.SignalToStop();

                    // wait ~ 3 seconds
                    for (int i = 0; i < 30; i++)
                    {
                        if (!(videoSourcePlayer1.IsRunning))
                            break;
                        System.Threading.Thread.Sleep(100);
                    }

                    if (videoSourcePlayer1.IsRunning)
                    {
                        videoSourcePlayer1.Stop();
                    }

                    // Detaching the source makes later calls skip the stop sequence, and all three
                    // buttons stay disabled until a caller such as OpenCamera enables them again.
                    videoSourcePlayer1.VideoSource = null;

                    buttonKeepImage.Enabled = false;
                    buttonSnapImage.Enabled = false;
                    buttonDiscardImage.Enabled = false;

                }
            }
            catch
            {

            }


        }

        // New frame received by the player
        private void videoSourcePlayer1_NewFrame_1(object sender, ref Bitmap image)
        {
            // Runs on the thread delivering frames, so any exception, for example from Invoke
            // after the form has gone, is swallowed to keep the frame thread alive.
            try
            {

                DateTime now = DateTime.Now;                                //Grab the Date and Time
                using (Graphics g = Graphics.FromImage(image))              //Grab Graphics from Image Camera Background
                {
                    using (SolidBrush brush = new SolidBrush(Color.Red))    //Build our Red Brush for our processing
                    {
                        // The red timestamp is drawn into the frame itself at (5, 5), so it
                        // appears in the preview and in any snapshot taken from this frame.
                        g.DrawString(now.ToString(), this.Font, brush, new PointF(5, 5));
                    }
                    if (needSnapshot)
                    {
                        // Invoke waits until the UI thread has copied the frame, so the bitmap
                        // stays valid during the copy and the next frame is processed only after
                        // needSnapshot has been cleared.
                        this.Invoke(new CaptureSnapshotManifast(UpdateCaptureSnapshotManifast), image);     //Render Snapshot Image in PictureCaptured
                    }
                }

            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke; it makes two independent copies so the frame can
        /// be disposed by the player while the picture box and g_image keep their own bitmaps.
        /// </summary>
        public void UpdateCaptureSnapshotManifast(Bitmap image)
        {
            try
            {
                // Cleared first so only one frame is taken per click of Snap.
                needSnapshot = false;

                pictureBoxCaptured.Image = (Bitmap)image.Clone();   //Show a copy of the captured image; the player disposes its frame when the next one comes

                g_image = (Bitmap)image.Clone();    //Create a Clone of the image...
                pictureBoxCaptured.Update();

                //
                //Update the Enabled status of the buttons... in this case...
                //
                buttonSnapImage.Enabled = false;    //if showing a captured image... disable the snap button...
                // Snap stays disabled until the image is kept or discarded.
                buttonKeepImage.Enabled = true;     //enable the ability to Keep this Snapped Image
                buttonDiscardImage.Enabled = true;  //enable the ability to Discard this Snapped Image

            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Only the displayed image is cleared; g_image keeps the old bitmap until the next
        /// snapshot overwrites it.
        /// </summary>
        private void buttonDiscardImage_Click(object sender, EventArgs e)
        {
            pictureBoxCaptured.Image = null;

            //Without a captured image there is nothing to keep or discard... just snapping pics.

            buttonSnapImage.Enabled = true;
            buttonKeepImage.Enabled = false;
            buttonDiscardImage.Enabled = false;

        }

        /// <summary>
        /// Builds the full path for the next image of the current account and returns false, with a
        /// message already shown, when the folder cannot be read or the nine-image limit is
        /// reached.
        /// </summary>
        private bool Determine_Image_FileName(ref String s_ReturnFileName)
        {
            Boolean b_reply = true;

            s_ReturnFileName = "";                                                              //Clear out our End Result Variable

            String s_Account_And_First_Compare, s_Account_And_Second_Compare, s_Second_Digits, s_Second_Compare;
            String[] sFileNames;
            int i_Position = 0;
            int i_NextNumber;
            bool bExceeds;

            bExceeds = false;

            // A file name is the eight digit account number, a two digit image number, the HHmmss
            // time and ".jpg": 8 + 2 + 6 + 4 = 20 characters.
            s_Account_And_First_Compare = GlobalVars.iCurrentAccountID.ToString("D8");       //First Compare: the eight digit account number at the start of the file name

            try
            {
                // A missing folder counts as no images, so numbering starts at 01.
                sFileNames = System.IO.Directory.Exists(Globals.sImageFolder) ? System.IO.Directory.GetFiles(Globals.sImageFolder) : new String[0];     //No folder yet: no images; Keep creates it
            }
            catch (Exception)
            {
                MessageBox.Show("Invalid Directory: " + Globals.sImageFolder);
                b_reply = false;
                return b_reply;
            }

            s_Second_Compare = i_Position.ToString("00");           //Second Compare: the two digit image number that follows the account number

            //Now we just go through each file in the list, searching for matches...
            foreach (string sFileName in sFileNames)
            {
                if (sFileName.Length >= 16)                                                                         //Make sure we've got enough String to do a safe mid
                {
                    // Taking the last 20 characters removes the folder part of the path and leaves
                    // only the name described above.
                    s_Account_And_Second_Compare = sFileName.Substring(sFileName.Length - 20);                     //Grab the search string from the end of the filename... 20 characters covers account, image number, time and extension
                    if (s_Account_And_Second_Compare.Substring(0, 8) == s_Account_And_First_Compare)                 //This will determine if this is just a match for the account... if it is... we've got images
                    {
                        s_Second_Digits = s_Account_And_Second_Compare.Substring(8, 2);                              //The two digits of the image number
                        // For two digit strings this comparison follows numeric order, so
                        // s_Second_Compare ends up holding the highest image number found for the
                        // account.
                        if (s_Second_Digits.CompareTo(s_Second_Compare) > 0)
                        {
                            // A file numbered 09 means the account already has its ninth image, so
                            // the search stops and no name is produced.
                            if (s_Second_Digits == "09")
                            {
                                bExceeds = true;                                                                    //Limit reached... Now we can Break out and stop
                                break;
                            }
                            else
                            {
                                s_Second_Compare = s_Second_Digits;                                              //If the next image number is higher than the last one... grab that result...
                            }
                        }
                    }   
                }
            }

            if (bExceeds)
            {
                b_reply = false;                                                                                    //We don't need to go any further.. those previously set up files exceeded the limits...
                MessageBox.Show("Only 9 images per install permitted.  Image not saved.", "Only 9 images", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return b_reply;
            }

            i_NextNumber = int.Parse(s_Second_Compare) + 1;                                                               //The next image number follows the highest one found

            // Example: account 42 with images 01 and 03 gives highest 03, next 04, and a name of
            // 0000004204 followed by the current time and ".jpg"; with no images the start value
            // 00 gives 01.
            s_Second_Digits = i_NextNumber.ToString("00");

            //File name: account number, image number and time of day.
            s_ReturnFileName = System.IO.Path.Combine(Globals.sImageFolder, s_Account_And_First_Compare + s_Second_Digits + DateTime.Now.ToString("HHmmss") + ".jpg");

            return b_reply;
        }

        /// <summary>
        /// Shows g_image again, then saves it as a JPEG under the next free number.
        /// </summary>
        private void buttonKeepImage_Click(object sender, EventArgs e)
        {
            pictureBoxCaptured.Image = g_image;
            pictureBoxCaptured.Update();

            
                String sImageDTIdentifier = "";

            // When no name is produced the buttons are left as they are, so the image can still be
            // discarded.
            if (!Determine_Image_FileName(ref sImageDTIdentifier))
            {
                return;
            }

            

            // The folder is created on first save, which is why Determine_Image_FileName treats a
            // missing folder as empty.
            if (System.IO.Directory.Exists(Globals.sImageFolder))
            {
                pictureBoxCaptured.Image.Save(sImageDTIdentifier, ImageFormat.Jpeg);
            }
            else
            {
                System.IO.Directory.CreateDirectory(Globals.sImageFolder);
                pictureBoxCaptured.Image.Save(sImageDTIdentifier, ImageFormat.Jpeg);
            }

            buttonSnapImage.Enabled = true;     //if Keeping The Image... Now Enable the Start Capture Button True
            buttonKeepImage.Enabled = false;     //if Keeping The Image... Now Disable the Keep Captured Image button
            buttonDiscardImage.Enabled = false;  //if Keeping The Image... Now Disable the Discard Captured Image button

        }

        /// <summary>
        /// Closing raises FormClosed, whose handler stops the camera.
        /// </summary>
        private void buttonClose_Click_1(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonSnapImage_Click(object sender, EventArgs e)
        {
            // The snapshot is taken on the thread delivering new frames; the flag tells it to hand the next frame over.
            needSnapshot = true;
        }

        /// <summary>
        /// Stops the capture so the frame thread no longer raises NewFrame for a closed form.
        /// </summary>
        private void frmAddImage_FormClosed(object sender, FormClosedEventArgs e)
        {
            
            CloseCurrentVideoSource();

        }

        /// <summary>
        /// Restarts capture on the chosen device and stores its name both in Globals and in the
        /// settings table.
        /// </summary>
        private void comboBoxCameras_SelectedIndexChanged(object sender, EventArgs e)
        {
            string sTable = "Setting";
            string sColName = "Code";
            string sErrMessage = "";
            int iErrCode = 0;
            string sResult = "";
            

            //While the form is being built the selection is only initialized; once shown, a change
            //reopens the camera and the choice is saved in the settings table.

            if(b_Form_Shown == false)
            {
                // Changes made by getListCameraUSB while the form is being built end here.
                return;
            }


            CloseCurrentVideoSource();
           
            OpenCamera();
            // Lets getListCameraUSB reselect the same camera the next time the form is created.
            Globals.sSelectedCameraName = comboBoxCameras.Items[comboBoxCameras.SelectedIndex].ToString();

            string sWhereClause;

            // The eSettingSelectedCameraName row keeps the selected camera name in its Code column.
            // If the row exists it is updated, otherwise it is inserted.
            sWhereClause = "SettingID = " + ((int)SqlCeDatabase.eSettingID.eSettingSelectedCameraName).ToString();

            // A true result is taken to mean the setting row exists, so it is updated; otherwise a
            // new row is inserted.
            if (GlobalVars.dbi.SelectReturnStringCol(sTable, sWhereClause, sColName, ref sResult, ref sErrMessage, ref iErrCode))
            {

                // Single quotes in the camera name are doubled to stay inside the SQL string
                // literal; for example, A'B is written as 'A''B'.
                string sSQLCommand = "update " + sTable + " set " + sColName + " = '" + comboBoxCameras.Items[comboBoxCameras.SelectedIndex].ToString().Replace("'", "''") + "' where SettingID = " + ((int)SqlCeDatabase.eSettingID.eSettingSelectedCameraName).ToString();

                if (!GlobalVars.dbi.ExecuteNonQuery(sSQLCommand, ref sErrMessage, ref iErrCode))
                {
                    MessageBox.Show("Could not update Selected Camera Name");
                }

            }
            else
            {
                string sSQLCommand = "insert into " + sTable + " (SettingID, " + sColName + ") values (" + ((int)SqlCeDatabase.eSettingID.eSettingSelectedCameraName).ToString() + ", '" + comboBoxCameras.Items[comboBoxCameras.SelectedIndex].ToString().Replace("'", "''") + "')";

                if (!GlobalVars.dbi.ExecuteNonQuery(sSQLCommand, ref sErrMessage, ref iErrCode))
                {
                    MessageBox.Show("Could not update Selected Camera Name");
                }
            }


        }

        /// <summary>
        /// Wired to the Shown event; from here on, combo selection changes switch cameras and save
        /// the choice.
        /// </summary>
        private void frmAddImage_Show(object sender, EventArgs e)
        {
            b_Form_Shown = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer component container before the base form disposes its
            // controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the player sits on the left and the captured picture on the right, with
        /// the action buttons below. The Close button is wired to buttonClose_Click_1, and the Open
        /// Camera and Close Camera buttons are hidden and have no click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAddImage));
            this.buttonDiscardImage = new System.Windows.Forms.Button();
            this.videoSourcePlayer1 = new AForge.Controls.VideoSourcePlayer();
            this.labelChooseCamera = new System.Windows.Forms.Label();
            this.comboBoxCameras = new System.Windows.Forms.ComboBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.pictureBoxCaptured = new System.Windows.Forms.PictureBox();
            this.buttonKeepImage = new System.Windows.Forms.Button();
            this.buttonSnapImage = new System.Windows.Forms.Button();
            this.buttonCloseCamera = new System.Windows.Forms.Button();
            this.buttonOpenCamera = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCaptured)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonDiscardImage
            // 
            this.buttonDiscardImage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonDiscardImage.Location = new System.Drawing.Point(433, 341);
            this.buttonDiscardImage.Name = "buttonDiscardImage";
            this.buttonDiscardImage.Size = new System.Drawing.Size(161, 96);
            this.buttonDiscardImage.TabIndex = 20;
            this.buttonDiscardImage.Text = "Discard Image";
            this.buttonDiscardImage.UseVisualStyleBackColor = true;
            this.buttonDiscardImage.Click += new System.EventHandler(this.buttonDiscardImage_Click);
            // 
            // videoSourcePlayer1
            // 
            this.videoSourcePlayer1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.videoSourcePlayer1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(125)))), ((int)(((byte)(125)))));
            this.videoSourcePlayer1.Location = new System.Drawing.Point(20, 5);
            this.videoSourcePlayer1.Name = "videoSourcePlayer1";
            this.videoSourcePlayer1.Size = new System.Drawing.Size(379, 264);
            this.videoSourcePlayer1.TabIndex = 19;
            this.videoSourcePlayer1.Text = "videoSourcePlayer1";
            this.videoSourcePlayer1.VideoSource = null;
            this.videoSourcePlayer1.NewFrame += new AForge.Controls.VideoSourcePlayer.NewFrameHandler(this.videoSourcePlayer1_NewFrame_1);
            // 
            // labelChooseCamera
            // 
            this.labelChooseCamera.AutoSize = true;
            this.labelChooseCamera.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelChooseCamera.Location = new System.Drawing.Point(17, 284);
            this.labelChooseCamera.Name = "labelChooseCamera";
            this.labelChooseCamera.Size = new System.Drawing.Size(142, 20);
            this.labelChooseCamera.TabIndex = 18;
            this.labelChooseCamera.Text = "Choose Camera:";
            // 
            // comboBoxCameras
            // 
            this.comboBoxCameras.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxCameras.FormattingEnabled = true;
            this.comboBoxCameras.Location = new System.Drawing.Point(168, 284);
            this.comboBoxCameras.Name = "comboBoxCameras";
            this.comboBoxCameras.Size = new System.Drawing.Size(231, 28);
            this.comboBoxCameras.TabIndex = 17;
            this.comboBoxCameras.SelectedIndexChanged += new System.EventHandler(this.comboBoxCameras_SelectedIndexChanged);
            // 
            // buttonClose
            // 
            this.buttonClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonClose.Location = new System.Drawing.Point(623, 341);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(161, 96);
            this.buttonClose.TabIndex = 16;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click_1);
            // 
            // pictureBoxCaptured
            // 
            this.pictureBoxCaptured.Location = new System.Drawing.Point(420, 5);
            this.pictureBoxCaptured.Name = "pictureBoxCaptured";
            this.pictureBoxCaptured.Size = new System.Drawing.Size(353, 264);
            this.pictureBoxCaptured.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxCaptured.TabIndex = 15;
            this.pictureBoxCaptured.TabStop = false;
            // 
            // buttonKeepImage
            // 
            this.buttonKeepImage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonKeepImage.Location = new System.Drawing.Point(238, 341);
            this.buttonKeepImage.Name = "buttonKeepImage";
            this.buttonKeepImage.Size = new System.Drawing.Size(161, 96);
            this.buttonKeepImage.TabIndex = 14;
            this.buttonKeepImage.Text = "Keep Image";
            this.buttonKeepImage.UseVisualStyleBackColor = true;
            this.buttonKeepImage.Click += new System.EventHandler(this.buttonKeepImage_Click);
            // 
            // buttonSnapImage
            // 
            this.buttonSnapImage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonSnapImage.Location = new System.Drawing.Point(44, 341);
            this.buttonSnapImage.Name = "buttonSnapImage";
            this.buttonSnapImage.Size = new System.Drawing.Size(161, 96);
            this.buttonSnapImage.TabIndex = 13;
            this.buttonSnapImage.Text = "Snap Image";
            this.buttonSnapImage.UseVisualStyleBackColor = true;
            this.buttonSnapImage.Click += new System.EventHandler(this.buttonSnapImage_Click);
            // 
            // buttonCloseCamera
            // 
            this.buttonCloseCamera.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCloseCamera.Location = new System.Drawing.Point(19, 438);
            this.buttonCloseCamera.Name = "buttonCloseCamera";
            this.buttonCloseCamera.Size = new System.Drawing.Size(172, 40);
            this.buttonCloseCamera.TabIndex = 12;
            this.buttonCloseCamera.Text = "Close Camera";
            this.buttonCloseCamera.UseVisualStyleBackColor = true;
            this.buttonCloseCamera.Visible = false;
            // 
            // buttonOpenCamera
            // 
            this.buttonOpenCamera.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonOpenCamera.Location = new System.Drawing.Point(197, 438);
            this.buttonOpenCamera.Name = "buttonOpenCamera";
            this.buttonOpenCamera.Size = new System.Drawing.Size(182, 40);
            this.buttonOpenCamera.TabIndex = 11;
            this.buttonOpenCamera.Text = "Open Camera";
            this.buttonOpenCamera.UseVisualStyleBackColor = true;
            this.buttonOpenCamera.Visible = false;
            // 
            // frmAddImage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 494);
            this.Controls.Add(this.buttonDiscardImage);
            this.Controls.Add(this.videoSourcePlayer1);
            this.Controls.Add(this.labelChooseCamera);
            this.Controls.Add(this.comboBoxCameras);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.pictureBoxCaptured);
            this.Controls.Add(this.buttonKeepImage);
            this.Controls.Add(this.buttonSnapImage);
            this.Controls.Add(this.buttonCloseCamera);
            this.Controls.Add(this.buttonOpenCamera);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmAddImage";
            this.Text = "frmAddItem";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmAddImage_FormClosed);
            this.Shown += new System.EventHandler(this.frmAddImage_Show);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCaptured)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
